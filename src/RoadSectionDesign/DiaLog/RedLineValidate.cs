/*
 * Accepts a bound value only when it is a string that parses as a number from 10 to 100 inclusive.
 */
using System.Windows.Controls;

namespace RoadSectionDesign.DiaLog
{
    public class RedLineValidate : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s = value as string;
            double d = 0;
            // Null or non-string input makes s null, which TryParse rejects, so such input fails
            // as well.
            if (double.TryParse(s, out d) && d >= 10 && d <= 100)
            {
                return new ValidationResult(true, "");
            }
            else
            {
                return new ValidationResult(false, "红线范围为10~100数字");
            }
        }
    }
}

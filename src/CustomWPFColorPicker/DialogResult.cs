using System;

namespace CustomWPFColorPicker
{
    /// <summary>
    /// With [Flags], Ok|Cancel is 3. The default value 0 names neither member.
    /// </summary>
    [Flags]
    public enum DialogResult
    {
        Ok = 1,
        Cancel = 2
    }
}

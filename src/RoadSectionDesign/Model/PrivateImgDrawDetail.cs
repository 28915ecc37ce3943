/*
 * Holds a ratio kept within a minimum and maximum, a draw mode and a count. Only the Count setter
 * raises change notification. The Ratio setter clamps against the bounds, so the bounds must be
 * set before Ratio is assigned.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace RoadSectionDesign.Model
{
    [Serializable]
    public class PrivateImgDrawDetail : INotifyPropertyChanged
    {
        /// <summary>
        /// The event's backing field is left out of serialization, so listeners are not saved and
        /// the event is null after deserializing until handlers are attached again.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public PrivateImgDrawDetail(double ratio, double minRatio, double maxRatio)
        {
            // The bounds are set before Ratio because its setter clamps against them; for ratio 3,
            // min 0.5 and max 2, the stored ratio is 2.
            this.MaxRatio = maxRatio;
            this.MinRatio = minRatio;
            this.Ratio = ratio;
            this.DrawArrayImgMode = DrawArrayImgMode.DrawByRatio;
            count = 1;
        }
        public DrawArrayImgMode DrawArrayImgMode { get; set; }
        public double MaxRatio { get; set; }
        public double MinRatio { get; set; }

        private double ratio;
        public double Ratio
        {
            get
            {
                return ratio;
            }
            set
            {
                if (value > MaxRatio)
                { this.ratio = MaxRatio; }
                else if (value < MinRatio)
                { this.ratio = MinRatio; }
                else
                { this.ratio = value; }
            }
        }

        private int count = 1;
        public int Count
        {
            get
            {
                // A stored count of zero or below reads as 1, while the setter keeps the raw
                // value.
                if (count > 0)
                    return count;
                else
                    return 1;
            }
            set
            {
                count = value;
                OnPropertyChanged("Count");
            }
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }


    }
}

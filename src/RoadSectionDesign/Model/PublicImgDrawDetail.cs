/*
 * Holds a scale, a location, a turned flag and an enabled state for drawing an image. The Scale
 * and Location setters clamp to their bounds. Each constructor sets the bounds before Location and
 * Scale so the clamps apply, and every constructor uses -0.5 to 0.5 for location. Scale, Location,
 * IsTurned and IsEnable raise PropertyChanged on each set, and IsEnable also fires its own
 * parameterless event first.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace RoadSectionDesign.Model
{
    [Serializable]
    public class PublicImgDrawDetail : INotifyPropertyChanged
    {

        private bool isEnable = true;
        private double scale;
        private bool isTurned;
        private double location;
        public PublicImgDrawDetail(double scale, double maxScale, double minScale, bool isTurned, double location)
        {
            // The bounds are set first: with scale 2 and maxScale 1.5, the stored scale becomes
            // 1.5.
            this.MaxScale = maxScale;
            this.MinScale = minScale;
            this.MaxLocation = 0.5;
            this.MinLocation = -0.5;
            this.IsTurned = isTurned;
            this.Location = location;
            this.Scale = scale;
        }

        public PublicImgDrawDetail()
        {
            // Scale 1.0 and location 0 lie inside the default ranges, so they are stored
            // unchanged.
            this.MaxScale = 1.5;
            this.MinScale = 0.5;
            this.MaxLocation = 0.5;
            this.MinLocation = -0.5;
            this.IsTurned = false;
            this.Location = 0;
            this.Scale = 1.0;
        }

        public PublicImgDrawDetail(double scale, double location)
        {
            this.MaxScale = 1.5;
            this.MinScale = 0.5;
            this.MaxLocation = 0.5;
            this.MinLocation = -0.5;
            this.IsTurned = false;
            this.Location = location;
            this.Scale = scale;
        }

        public delegate void myDelegate();

        /// <summary>
        /// The event is not serialized, so its handlers are lost across serialization and must be
        /// attached again.
        /// </summary>
        [field: NonSerialized]
        public event myDelegate IsEnableChanged;
        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value;
                // IsEnableChanged handlers run before PropertyChanged listeners see the new value.
                if (IsEnableChanged != null) { IsEnableChanged(); }
               
                OnPropertyChanged("IsEnable");
            }
        }

        public double Scale
        {
            get { return scale; }
            set
            {
                if (value > MaxScale)
                    this.scale = MaxScale;
                else if (value<MinScale)
                    this.scale = MinScale;
                else
                this.scale = value;
                // The notification is raised even when the value was clamped or unchanged. Later
                // changes to MaxScale or MinScale do not re-clamp the stored scale.
                OnPropertyChanged("Scale");
            }
        }


        public double MaxScale { get; set; }
        public double MinScale { get; set; }
        public bool IsTurned
        {
            get { return isTurned; }
            set { isTurned = value; OnPropertyChanged("IsTurned"); }
        }

        public double Location
        { 
            get { return location; } 
            set {
                // For 0.8 the stored location is 0.5, and for -0.7 it is -0.5.
                if (value > MaxLocation)
                    this.location = MaxLocation;
                else if (value < MinLocation)
                    this.location = MinLocation;
                else
                this.location = value; 
                OnPropertyChanged("Location"); 
            }
        }

        public double MaxLocation { get; set; }
        public double MinLocation  { get; set; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only the setters call this, so changes to MaxScale, MinScale, MaxLocation and
        /// MinLocation raise no notification.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}

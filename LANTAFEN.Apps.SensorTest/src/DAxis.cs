/*
 * Describes one chart axis by its pixel length, grid division count, value range and decimal
 * places, derives pixels per grid cell and value per pixel from them, and formats values as label
 * text, either as rounded numbers or as elapsed-time clock strings.
 */
using System;

namespace LANTAFEN.Apps.SensorTest
{
    public class DAxis
    {
        private string _title;
        private int _pixels = 400;
        private int _gridCount = 5;
        private double _lower = 0;
        private double _upper = 100;

        private int _decimals = 2;

        public DAxis()
        { }

        public DAxis(string title, int pixels, int gridCount, double low, double up, int decimals)
        {
            Title = title;
            Pixels = pixels;
            GridCount = gridCount;
            Lower = low;
            Upper = up;

            Decimals = decimals;
        }

        public string Title
        {
            set { _title = value; }
            get { return _title; }
        }

        public int Pixels
        {
            get { return _pixels; }
            set { _pixels = value; }
        }

        public int GridCount
        {
            get { return _gridCount; }
            set { _gridCount = value; }
        }

        public int GridPixels
        {
            // Integer division truncates, so the defaults give 400 / 5 = 80; a GridCount of zero
            // throws.
            get { return Pixels / GridCount;  }
        }

        public double Lower
        {
            get { return _lower; }
            set { _lower = value; }
        }

        public double Upper
        {
            get { return _upper; }
            set { _upper = value; }
        }

        public double Scale { 
            get
            {
                // Value per pixel: with the defaults, 100 / 5 / 80 = 0.25 units per pixel. Because
                // GridPixels is truncated, this can differ from range divided by Pixels.
                return (Upper - Lower) / GridCount / GridPixels;
            }
        }

        public int Decimals
        {
            get { return _decimals;  }
            set { _decimals = value;  }
        }

        public string Format(double value, bool isTime)
        {
            if(!isTime)
            {
                // A negative Decimals skips rounding and uses the default ToString output.
                if(_decimals < 0)
                    return value.ToString();
                else
                {
                    value = Math.Round(value, _decimals);

                    // NaN or infinity is shown as dashes instead of being passed to the converter.
                    if (double.IsNaN(value) ||double.IsInfinity(value))
                    {
                        return "------";
                    }
                    else
                    {
                        string vs = SelreFen.Conversion.TextConverter.Format(value, _decimals, true);
                        return vs;
                    }
                }
            } 
            else
            {
                // In time mode the value is read as seconds.
                TimeSpan ts = TimeSpan.FromSeconds(value);
                // Under an hour this gives mm:ss, so 125 gives "02:05". Otherwise hours come from
                // TotalHours, so 90000 gives "25:00:00" rather than wrapping at a day.
                if(ts.TotalHours < 1)
                    return string.Format("{0}:{1}", ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2"));
                else
                    return string.Format("{0}:{1}:{2}", ((int)ts.TotalHours).ToString("D2"), ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2"));
            }
        }
    }
}

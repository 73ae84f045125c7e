/*
 * Holds one named colour setting of red, green and blue with a minimum, maximum, default and
 * current value. Min, Max and Default have private setters, so the bounds come only from the range
 * constructor, which sets Max, Min and Default in that order. After that only Current can change,
 * and it raises the inherited OnPropertyChanged when any channel differs. Channels are checked in
 * the order red, blue, green, and the exception names the first one that fails.
 */
using System;

using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Common
{
    /// <summary>
    /// Wrapper Class for KRgb using KMemBuffer.VeriableType.CBColor
    /// </summary>
    [Serializable()]
    public class TALLEVO_RGB : DralaToProperty
    {
        KRgb minValue;
        KRgb maxValue;
        KRgb defaultValue;
        KRgb currentValue;

        /// <summary>
        /// Init with loaded Value
        /// </summary>
        /// <param name="name">Name of property</param>
        /// <param name="currentVal">Value</param>
        /// <param name="loadedValue">Loaded Value True/False</param>
        public TALLEVO_RGB(String name, KRgb currentVal, bool loadedValue)
        {
            this.Name = name;
            // Stored with no range check; an object built this way never has its bounds assigned.
            this.currentValue = currentVal;
            this.loadedValue = loadedValue;
        }

        /// <summary>
        /// Init with default Values
        /// </summary>
        /// <param name="name">Property Name</param>
        /// <param name="minVal">Minimum KRgb</param>
        /// <param name="maxVal">Maximum KRgb</param>
        /// <param name="defaultVal">Default KRgb</param>
        public TALLEVO_RGB(String name, KRgb minVal, KRgb maxVal, KRgb defaultVal)
        {
            this.Name = name;
            // Max goes first because its check reads the still unset minimum; Min is then checked
            // against the new maximum, and Default against both.
            this.Max = maxVal;
            this.Min = minVal;
            this.Default = defaultVal;
            loadedValue = false;
        }

        /// <summary>
        /// Return the MinValue
        /// </summary>
        public KRgb Min
        {
            get { return minValue; }
            private set {
                // Each channel of the minimum must lie strictly below the same channel of the
                // maximum.
                if (value.red >= maxValue.red)
                {
                    throw new Exception(@"Wrong MinValue (r) " + value.red);
                }
                if (value.blue >= maxValue.blue)
                {
                    throw new Exception(@"Wrong MinValue (b) " + value.blue);
                }
                if (value.green >= maxValue.green)
                {
                    throw new Exception(@"Wrong MinValue (g) " + value.green);
                }
                minValue.red = value.red;
                minValue.blue = value.blue;
                minValue.green = value.green;
            }
            
        }
        /// <summary>
        /// Set the MaxValue
        /// </summary>
        public KRgb Max
        {
            get { return maxValue; }
            private set {
              
                // Each channel must be strictly above the minimum; a maximum red equal to the
                // minimum red, for example, throws.
                if (value.red <= minValue.red)
                {
                    throw new Exception(@"Wrong MaxValue (r) " + value.red);
                }
                if (value.blue <= minValue.blue)
                {
                    throw new Exception(@"Wrong MaxValue (b) " + value.blue);
                }
                if (value.green <= minValue.green)
                {
                    throw new Exception(@"Wrong MaxValue (g) " + value.green);
                }

                maxValue.red = value.red;
                maxValue.blue = value.blue;
                maxValue.green = value.green;
            }
        }
        /// <summary>
        /// Set the DefaultVal if min &lt;= r or g or b &gt;= max
        /// </summary>
        public KRgb Default
        {
            get { return defaultValue; }
            private set
            {
                // The default may equal a bound on any channel.
                if (value.red < minValue.red || value.red > maxValue.red)
                {
                    throw new Exception(@"Wrong DefaultValue (r) " + value.red);
                }
                if (value.blue < minValue.blue || value.blue > maxValue.blue)
                {
                    throw new Exception(@"Wrong DefaultValue (b) " + value.blue);
                }
                if (value.green < minValue.green || value.green > maxValue.green)
                {
                    throw new Exception(@"Wrong DefaultValue (g) " + value.green);
                }
                defaultValue.red = value.red;
                defaultValue.blue = value.blue;
                defaultValue.green = value.green;
               
            }
        }
        /// <summary>
        /// Set the Value. Define max Value first
        /// </summary>
        public virtual KRgb Current
        {
            get { return currentValue; }
            set
            {
                // Inclusive on each channel: with a minimum red of 10 and a maximum red of 200,
                // red 200 passes, while red 201 throws and nothing is stored.
                if (value.red < minValue.red || value.red > maxValue.red)
                {
                    throw new Exception(@"Wrong Value (r) " + value.red);
                }
                if (value.blue < minValue.blue || value.blue > maxValue.blue)
                {
                    throw new Exception(@"Wrong Value (b) " + value.blue);
                }
                if (value.green < minValue.green || value.green > maxValue.green)
                {
                    throw new Exception(@"Wrong Value (g) " + value.green);
                }
                // Must run before the copy below, since Equals compares against the stored current
                // value.
                bool sameValue = this.Equals(value);
                currentValue.red = value.red;
                currentValue.blue = value.blue;
                currentValue.green = value.green;
                if (!sameValue)
                {
                    OnPropertyChanged(this, new TALLEVO_PropertyEventArgs(this.Name));
                }
             
            }
        }

        /// <summary>
        /// Compares the argument channel by channel with the current value, not with another
        /// object; Current uses it to detect a real change.
        /// </summary>
        public bool Equals(KRgb value)
        {
            if (currentValue.red == value.red
                && currentValue.blue == value.blue && currentValue.green == value.green)
            {
                return true;
            }
            return false;
        }


    }
}

/*
 * Holds one named size setting, made of width and length, with a minimum, maximum, default and
 * current value. The bounds and the default have private setters, and only the range constructor
 * sets them, in the order Max, Min, Default. Current is checked inclusively against them and
 * raises the inherited OnPropertyChanged when width or length changes. The loaded-value
 * constructor stores only a current value and leaves the bounds unassigned.
 */
using System;
using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Common
{
    /// <summary>
    /// Wrapper Class for KSizeLG using KMemBuffer.VeriableType.LGSize
    /// </summary>
    [Serializable()]
    public class TALLEVO_SizeLG : DralaToProperty
    {
        KSizeLG minValue;
        KSizeLG maxValue;
        KSizeLG defaultValue;
        KSizeLG currentValue;
       
        /// <summary>
        /// Init with loaded Value
        /// </summary>
        /// <param name="name">Name of property</param>
        /// <param name="currentVal">Value</param>
        /// <param name="loadedValue">Loaded Value True/False</param>
        public TALLEVO_SizeLG(String name, KSizeLG currentVal, bool loadedValue)
        {
            this.Name = name;
            // No check: the loaded value is kept as given.
            this.currentValue = currentVal;
            this.loadedValue = loadedValue;
        }
        /// <summary>
        /// Init with default Values
        /// </summary>
        /// <param name="name">Property Name</param>
        /// <param name="min">Minimum KSize</param>
        /// <param name="max">Maximum KSize</param>
        /// <param name="defaultVal">Default KSize</param>
        public TALLEVO_SizeLG(String name, KSizeLG min, KSizeLG max, KSizeLG defaultVal)
        {
            this.Name = name;
            // Max is set before Min so each bound's check sees the other in a defined state;
            // Default comes last because it needs both.
            this.Max = max;
            this.Min = min;
            this.Default = defaultVal;
            loadedValue = false;
        }

        /// <summary>
        /// Return the MinValue
        /// </summary>
        public KSizeLG Min
        {
            get { return minValue; }
            private set
            {
                // The minimum must be strictly smaller than the maximum in both width and length;
                // width is checked first and is the one named in the message.
                if (value.width >= maxValue.width)
                {
                    throw new Exception(@"Wrong MinValue (w): " + value.width);
                }
                if (value.length >= maxValue.length)
                {
                    throw new Exception(@"Wrong MinValue (l): " + value.length);
                }
                minValue.width = value.width;
                minValue.length = value.length;
            }
        }
        /// <summary>
        /// Set the MaxValue
        /// </summary>
        public KSizeLG Max
        {
            get { return maxValue; }
            private set
            {

                // A maximum equal to the minimum in either dimension is rejected, so the range
                // never shrinks to a single value.
                if (value.width <= minValue.width)
                {
                    throw new Exception(@"Wrong MaxValue (w): " + value.width);
                }
                if (value.length <= minValue.length)
                {
                    throw new Exception(@"Wrong MaxValue (l): " + value.length);
                }
 
                maxValue.width = value.width;
                maxValue.length = value.length;
            }
        }
        /// <summary>
        /// Set the DefaultVal if min &lt;= width or length &gt;= max
        /// </summary>
        public KSizeLG Default
        {
            get { return defaultValue; }
            private set
            {
                // Inclusive: the default may equal a bound.
                if (value.width < minValue.width || value.width > maxValue.width)
                {
                    throw new Exception(@"Wrong DefaultValue (w): " + value.width);
                }
                if (value.length < minValue.length || value.length > maxValue.length)
                {
                    throw new Exception(@"Wrong DefaultValue (l): " + value.length);
                }
                defaultValue.width = value.width;
                defaultValue.length = value.length;

            }
        }
        /// <summary>
        /// Set the Value. Define max Value first
        /// </summary>
        public virtual KSizeLG Current
        {
            get { return currentValue; }
            set
            {
                // With min (10,10) and max (100,200), (100,200) is accepted, while (100,201)
                // throws on length before anything is stored.
                if (value.width < minValue.width || value.width > maxValue.width)
                {
                    throw new Exception(@"Wrong Value (w): " + value.width);
                }
                if (value.length < minValue.length || value.length > maxValue.length)
                {
                    throw new Exception(@"Wrong Value (l): " + value.length);
                }
                // Taken before width and length are overwritten, because Equals reads the stored
                // current value.
                bool sameValue = this.Equals(value);
                currentValue.width = value.width;
                currentValue.length = value.length;
                if (!sameValue)
                {
                    OnPropertyChanged(this, new TALLEVO_PropertyEventArgs(this.Name));
                }
            }
        }

        /// <summary>
        /// Compares the argument with the current size, not with another instance.
        /// </summary>
        public bool Equals(KSizeLG value)
        {
            if (currentValue.length == value.length
                && currentValue.width == value.width)
            {
                return true;
            }
            return false;
        }

    }
}

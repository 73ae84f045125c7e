/*
 * Holds one named x/y position setting with a minimum, maximum, default and current value. The
 * range constructor sets Max, then Min, then Default, and checks each against the bounds already
 * stored. Current and the public Min and Max setters raise the inherited OnPropertyChanged only
 * when the stored coordinates actually change. The loaded-value constructor stores only a current
 * value, so later range checks run against bounds it never assigned.
 */
using System;
using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Common
{
    /// <summary>
    /// Wrapper Class for KPositions using KMemBuffer.VeriableType.PositionPerson
    /// </summary>
    [Serializable()]
    public class TALLEVO_Position : DralaToProperty
    {
        KPosition currentValue;
        KPosition defaultValue;
        KPosition minValue;
        KPosition maxValue;
        /// <summary>
        /// Init with loaded Value
        /// </summary>
        /// <param name="name">Name of property</param>
        /// <param name="currentVal">Value</param>
        /// <param name="loadedValue">Loaded Value True/False</param>
        public TALLEVO_Position(String name, KPosition currentVal, bool loadedValue)
        {
            // No range check here: a loaded value is stored as given.
            this.Name = name;
            this.currentValue = currentVal;
            this.loadedValue = loadedValue;
        }

        /// <summary>
        /// Init with default Values
        /// </summary>
        /// <param name="name">Property Name</param>
        /// <param name="minVal">Minimum KPosition</param>
        /// <param name="maxVal">Maximum KPosition</param>
        /// <param name="defaultVal">Default KPosition</param>
        public TALLEVO_Position(String name, KPosition minVal, KPosition maxVal, KPosition defaultVal)
        {
            this.Name = name;
            // Max is assigned first because its check compares with the still unset minimum; the
            // Min check that follows then needs the new maximum.
            this.Max = maxVal;
            this.Min = minVal;
            this.Default = defaultVal;
            loadedValue = false;
        }

        /// <summary>
        /// Return the MinValue
        /// </summary>
        public KPosition Min
        {
            get { return minValue; }
            set
            {
                bool sameValue = false;
                // Min must be strictly below Max on each axis; with Max (100,50), a minimum of
                // (100,10) throws on x.
                if (value.x >= maxValue.x)
                {
                    throw new Exception(@"Wrong MinValue (x): " + value.x);
                }
                if (value.y >= maxValue.y)
                {
                    throw new Exception(@"Wrong MinValue (y): " + value.y);
                }
                // Compared before the overwrite so the change event fires only for a new value.
                if (minValue.x == value.x && minValue.y == value.y)
                {
                    sameValue = true;
                }
                minValue.x = value.x;
                minValue.y = value.y;
                if (!sameValue)
                {
                    OnPropertyChanged(this, new TALLEVO_PropertyEventArgs(this.Name));
                }
            }

        }
        /// <summary>
        /// Set the MaxValue
        /// </summary>
        public KPosition Max
        {
            get { return maxValue; }
            set
            {
                bool sameValue = false;
                // Max must be strictly above Min on each axis; an equal coordinate throws.
                if (value.x <= minValue.x)
                {
                    throw new Exception(@"Wrong MaxValue (x): " + value.x);
                }
                if (value.y <= minValue.y)
                {
                    throw new Exception(@"Wrong MaxValue (y): " + value.y);
                }
                if (maxValue.x == value.x && maxValue.y == value.y)
                {
                    sameValue = true;
                }

                maxValue.x = value.x;
                maxValue.y = value.y;
                if (!sameValue)
                {
                    OnPropertyChanged(this, new TALLEVO_PropertyEventArgs(this.Name));
                }
            }
        }
        /// <summary>
        /// Set the DefaultVal if min &lt;= x or y &gt;= max
        /// </summary>
        public KPosition Default
        {
            get { return defaultValue; }
            // Private, so only the constructor sets the default, and setting it never raises a
            // change event.
            private set
            {
                // Unlike Min and Max, the default may equal either bound.
                if (value.x < minValue.x || value.x > maxValue.x)
                {
                    throw new Exception(@"Wrong DefaultValue (x): " + value.x);
                }
                if (value.y < minValue.y || value.y > maxValue.y)
                {
                    throw new Exception(@"Wrong DefaultValue (y): " + value.y);
                }

                defaultValue.x = value.x;
                defaultValue.y = value.y;

            }
        }
        /// <summary>
        /// Set the Value. Define max Value first
        /// </summary>
        public virtual KPosition Current
        {
            get { return currentValue; }
            set
            {
                // Inclusive range: with Min (0,0) and Max (100,50), (100,50) is stored, while
                // (101,0) throws on x before anything changes.
                if (value.x < minValue.x || value.x > maxValue.x)
                {
                    throw new Exception(@"Wrong Value (x): " + value.x);
                }
                if (value.y < minValue.y || value.y > maxValue.y)
                {
                    throw new Exception(@"Wrong Value (y): " + value.y);
                }
                // Compares the coordinates before they are overwritten; setting the same point
                // twice raises the event only once.
                bool sameValue = currentValue.x == value.x && currentValue.y == value.y;
                currentValue.x = value.x;
                currentValue.y = value.y;
                if (!sameValue)
                {
                    OnPropertyChanged(this, new TALLEVO_PropertyEventArgs(this.Name));
                }
            }
        }
    }
}

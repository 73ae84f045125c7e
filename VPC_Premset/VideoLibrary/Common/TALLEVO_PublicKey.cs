using System;

namespace de.belderio.VideoLibrary.Common
{
    /// <summary>
    /// Wrapper Class for KPublicKey using KMemBuffer.VeriableType.PublicKey
    /// </summary>
    [Serializable()]
    public class TALLEVO_PublicKey : DralaToProperty
    { 
        KPublicKey defaultValue = new KPublicKey();
        KPublicKey currentValue = new KPublicKey();


        /// <summary>
        /// Init with loaded Value
        /// </summary>
        /// <param name="name">Name of property</param>
        /// <param name="currentVal">Value</param>
        /// <param name="loadedValue">Loaded Value True/False</param>
        public TALLEVO_PublicKey(String name, KPublicKey currentVal, bool loadedValue)
        {
            this.Name = name;
            // Default keeps the KPublicKey created in its field initializer.
            this.currentValue = currentVal;
            this.loadedValue = loadedValue;
        }

        /// <summary>
        /// Init without Value 
        /// Value only written
        /// </summary>
        /// <param name="name">Name of property</param>
        public TALLEVO_PublicKey(String name)
        {
            // Current stays the KPublicKey from the field initializer until it is set.
            this.Name = name;
            loadedValue = false;
        }

       
        /// <summary>
        /// Return the default value
        /// </summary>
        public KPublicKey Default
        {
            get { return defaultValue; }
            private set
            {
                defaultValue = value;
            }
        }


        /// <summary>
        ///  Value only written do not read it
        /// </summary>
        public virtual KPublicKey Current
        {
            get { return currentValue; }
            set
            {
                // Compared against the stored key before it is overwritten; the event fires only
                // when Exponent or Modulus differ.
                bool sameValue = this.Equals(value);
                currentValue= value;
                if (!sameValue)
                {
                    OnPropertyChanged(this, new TALLEVO_PropertyEventArgs(this.Name));
                }
            }
        }
        

        /// <summary>
        /// Compares the given key with the current value, not with another property instance.
        /// </summary>
        public bool Equals(KPublicKey value)
        {
            if (currentValue.Exponent == value.Exponent
                && currentValue.Modulus == value.Modulus)
            {
                return true;
            }
            return false;
        }

    }
}

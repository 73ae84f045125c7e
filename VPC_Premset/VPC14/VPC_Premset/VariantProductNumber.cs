/*
 * Immutable record linking a tank name to its product number and, optionally, a reference number.
 */
namespace de.belderio.VPC14.VPC_Premset
{
    public class VariantProductNumber
    {
        public readonly string tank;
        public readonly string productNumber;
        public readonly string referenceNumber;

        /// <summary>
        /// referenceNumber stays null with this constructor.
        /// </summary>
        public VariantProductNumber(string tank, string productNumber)
        {
            this.tank = tank;
            this.productNumber = productNumber;
        }

        public VariantProductNumber(string tank, string productNumber, string referenceNumber)
        {
            this.tank = tank;
            this.productNumber = productNumber;
            this.referenceNumber = referenceNumber;
        }
    }
}

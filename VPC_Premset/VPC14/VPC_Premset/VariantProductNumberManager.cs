/*
 * Looks up tank names by product number, and reference numbers by tank name, in a list supplied by
 * the caller.
 */
using System.Collections.Generic;

namespace de.belderio.VPC14.VPC_Premset
{
    public class VariantProductNumberManager
    {
        private List<VariantProductNumber> variantProductNumberList;

        public VariantProductNumberManager(List<VariantProductNumber> variantProductNumberList)
        {
            this.variantProductNumberList = variantProductNumberList;
        }

        /// <summary>
        /// Linear search that returns the tank of the first entry with an equal product number, or
        /// null if none matches. Later duplicates are never reached.
        /// </summary>
        public string GetVariantFromProductNumber(string productNumber)
        {
            foreach (VariantProductNumber variantProductNumber in variantProductNumberList)
            {
                if (variantProductNumber.productNumber == productNumber)
                {
                    return variantProductNumber.tank;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the reference number of the first entry for the tank. The result is null both
        /// when no entry matches and when the matching entry was built without a reference number.
        /// </summary>
        public string GetReferenceNumberFromTank(string tank)
        {
            foreach (VariantProductNumber variantProductNumber in variantProductNumberList)
            {
                if (variantProductNumber.tank == tank)
                {
                    return variantProductNumber.referenceNumber;
                }
            }

            return null;
        }
    }
}

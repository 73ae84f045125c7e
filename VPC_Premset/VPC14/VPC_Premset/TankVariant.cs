/*
 * Immutable pair of a variant version string and the tank name that Tank sorts by the numbers it
 * contains.
 */
namespace de.belderio.VPC14.VPC_Premset
{
    public class TankVariant
    {
        public readonly string version;    // z.B.TAG1_GBV_V007; TAG3_HC_LBA_V311
        public readonly string tank;

        public TankVariant(string version, string tank)
        {
            this.version = version;
            this.tank = tank;
        }
    }
}

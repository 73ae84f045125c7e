/*
 * Names the two tank variants, Tank630A and Tank1200A, as choices.
 */
namespace de.belderio.VPC14.VPC_Premset
{
    public enum TankType
    {
        Tank630A,
        Tank1200A
    }
}

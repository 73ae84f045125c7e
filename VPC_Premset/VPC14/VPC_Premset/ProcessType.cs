/*
 * The process chosen by the password dialog; NoType means nothing matched.
 */
namespace de.belderio.VPC14.VPC_Premset
{
    public enum ProcessType
    {
        NoType,
        User,
        Service,
        Verification,
        Production,
        Parameter
    }
}

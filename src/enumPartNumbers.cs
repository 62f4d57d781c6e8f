/*
 * Part numbers coded one to three, with no member at zero.
 */
namespace NordaLia
{
    public enum enumPartNumbers
    {
        PN_200 = 1,
        PN_300 = 2,
        PN_1000 = 3
    }
}

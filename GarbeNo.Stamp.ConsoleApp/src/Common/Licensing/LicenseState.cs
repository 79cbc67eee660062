/*
 * Names the states of a license; Application treats only Licensed as licensed mode.
 */
namespace GarbeNo.Common.Licensing
{
    enum LicenseState
    {
        Licensed,
        Expired,
        NotFound,
        Corrupted,
        Tampered
    }   
}

/*
 * Lists four object kinds; AD_MAX, valued four, equals their count.
 */
namespace BulkADManager
{
    public enum ADObjectsType
    {
        AD_USERS,
        AD_CONTACTS,
        AD_GROUPS,
        AD_COMPUTERS,
        AD_MAX
    }
}

/*
 * Pairs a directory search result with the object type it was built for and a numeric limit, all
 * in public fields.
 */
using System.EnterpriseServices;
using System.DirectoryServices;

namespace BulkADManager
{
    [Synchronization(SynchronizationOption.Required)]
    public class ADObjectCollection
    {
        public ADObjectsType objectsType;
        /// <summary>
        /// Null until a caller assigns it, since the constructor sets only the type.
        /// </summary>
        public SearchResultCollection searchResult;
        public int licenseLimit = -1;

        public ADObjectCollection(ADObjectsType collectionType)
        {
            this.objectsType = collectionType;
        }
    }
}

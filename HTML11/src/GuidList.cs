using System;

namespace HTML11 {
    class GuidList {
        /// <summary>
        /// Made from guidCmdSetString; one is for CommandID, the other for attributes that need a
        /// constant.
        /// </summary>
        public static readonly Guid guidCmdSet = new Guid(guidCmdSetString);
        public const string guidPkgString = "6aea3ebd-b7a8-4eb1-9436-53f1105f4d76";
        public const string guidCmdSetString = "56a14a7a-21a3-4a68-ae0d-7aa68da3014c";
    }
}

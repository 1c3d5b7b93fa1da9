/*
 * Compares a connection's bridge name with a given name using ordinal comparison that ignores
 * letter case.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
    public static class ConnectionExtension
    {
        public static bool IsBridge(this IConnection connection, string bridgeName)
        {
            return String.Compare(connection.BridgeName, bridgeName, StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}

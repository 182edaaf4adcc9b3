/*
 * Reports network connectivity. Type is nullable, so an implementation may report no connection
 * type at all.
 */
using System;

namespace RenvoVio.X.Base.UI.Shared
{
    public enum ConnectionType
    {
        Wifi = 0,
        Mobile = 1,
        Other = 2,
        X = 3
    }


    public interface IConnectionService
    {
        bool IsConnected { get; }
		ConnectionType? Type { get; }
    }
}

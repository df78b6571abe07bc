// Stand-in for the interop assembly of the MIDAS type library, which only a COM registration
// brings: it holds just the IAppServer members that KNmIcfin implements.

using System;

namespace Midas
{
    public interface IAppServer
    {
        object AS_ApplyUpdates(string ProviderName, object Delta, Int32 MaxErrors, out Int32 ErrorCount, ref object OwnerData);
        object AS_GetRecords(string ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, string CommandText, ref object Params, ref object OwnerData);
        object AS_DataRequest(string ProviderName, object Data);
        object AS_GetProviderNames();
        object AS_GetParams(string ProviderName, ref object OwnerData);
        object AS_RowRequest(string ProviderName, object Row, Int32 RequestType, ref object OwnerData);
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
    }
}

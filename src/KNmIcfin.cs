//
// KNmIcfin (arreglo)
// Interfaz de arreglo a interfaz .NET KNmIcfin
//

using System;
using System.Runtime.InteropServices;
using KNmIcfinBD.ServiceReference;
using System.ServiceModel;
using KactusDiscovery;


namespace KNmIcfinBD
{
    /// <summary>
    /// COM-exposed client that forwards every call to the WCF proxy in com and turns WCF failures
    /// into COMException. How each member recovers differs. Some rebuild the channel, replay the
    /// saved login through InicializaServer and retry once. The others only report the failure.
    /// </summary>
    [ComVisible(true)]
    [GuidAttribute("86DF859F-E24A-4A81-8B2B-C6D8A7888FF9")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KNmIcfinBD.KNmIcfin")]
    public class KNmIcfin : Midas.IAppServer, IKNmIcfin, IDisposable
    {
        /// <summary>
        /// Proxy for the session-based service contract. It stays null until Set_Appserver runs, so
        /// a member called earlier fails with a NullReferenceException, which that member's general
        /// catch reports as a COMException.
        /// </summary>
        private IKNmIcfinWCF com;
        /// <summary>
        /// Text added after the exception type name for connection and timeout failures. For
        /// example, "System.TimeoutException" is followed directly by this text in the IAppServer
        /// members and Generic, and by two spaces and this text from BuscarFechaServidor onward.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Login input saved by ProgramLogin, so that InicializaServer can repeat the same login on
        /// a rebuilt channel.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receives the output data of the replayed login.
        /// </summary>
        private object g_data_out;
        /// <summary>
        /// Receives the error text of the replayed login; that text becomes the COMException
        /// message when the login returns 1.
        /// </summary>
        private string g_Txterror;
        /// <summary>
        /// Endpoint values from the last Set_Appserver call; InicializaServer passes both back in
        /// to rebuild the channel.
        /// </summary>
        private string g_valueA;
        private string g_valueB;

        #region IAppServer members

        //*** Implementación de metodos  IappServer de arreglo

        public object AS_ApplyUpdates(string ProviderName, object Delta, Int32 MaxErrors, out Int32 ErrorCount, ref object OwnerData)
        {
            // FaultException derives from CommunicationException, so it must be caught first.
            // Otherwise errors raised by the service itself would be handled as a lost connection
            // and, in members that retry, would trigger a reconnect.
            try
            {
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result goes back to COM as DBNull.Value rather than null.
                return data != null ? data : System.DBNull.Value;

            }
            catch (FaultException fe)
            {
                // A fault from the service is passed on with its message only; the fault detail is
                // not included.
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce) when (ce is EndpointNotFoundException || ce is CommunicationObjectFaultedException)
            {
                // The request never reached the server: rebuild the channel and log in again, then
                // retry once. An exception from the retry is not caught here, so it reaches COM as
                // it is.
                InicializaServer();
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                return data != null ? data : System.DBNull.Value;
            }
            catch (CommunicationException ce)
            {
                // The server may already have applied the updates, so they are not sent again.
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                // Any other error is reported as its full type name followed directly by its
                // message, with no space between them.
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Normalizes the COM inputs before calling the service, whose contract takes Params as
        /// object[]. A null CommandText becomes an empty string, and Params is always sent as an
        /// array.
        /// </summary>
        public object AS_GetRecords(string ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }
            // DBNull is first turned into "", which the array check below then wraps, so DBNull is
            // sent as { "" }.
            if (Params is System.DBNull)
            {
                Params = "";
            }
            object[] LocalParams;
            // An object[] is sent as it is. Any other value becomes the only element of a new
            // array; for example, 5 becomes { 5 }.
            if (Params is object[] && !(Params is System.DBNull))
            {
                LocalParams = (object[])Params;
            }
            else
            {
                LocalParams = new object[1];
                LocalParams[0] = Params;
            }

            object data;

            try
            {
                // LocalParams is passed by ref, so the service may replace it, but that array is
                // never copied back into Params.
                data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref LocalParams, ref OwnerData);

                // Every successful return, including the two retry paths below, hands Params back
                // as an empty string.
                Params = "";
                return data;
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                // Unlike AS_ApplyUpdates, every communication failure and every timeout here
                // rebuilds the channel, replays the login and retries once with the same
                // LocalParams. An exception from InicializaServer or from the retry reaches COM
                // without the COMException wrapping.
                InicializaServer();
                data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref LocalParams, ref OwnerData);

                Params = "";
                return data;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref LocalParams, ref OwnerData);

                Params = "";
                return data;
            }

            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Data must be DBNull or an object[]. DBNull is sent as { "" }. Any other type fails the
        /// cast, which sits before the try, so the InvalidCastException reaches COM without the
        /// COMException wrapping.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] LocalData;
            if (!(Data is System.DBNull))
            {
                LocalData = (object[])Data;
            }
            else
            {
                LocalData = new object[1];
                LocalData[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, LocalData);
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                // Any communication failure rebuilds the channel, replays the login and sends the
                // same request once more; timeouts are only reported.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, LocalData);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Recovers the same way as AS_DataRequest: communication failures reconnect and retry
        /// once, and timeouts are reported with Message.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                // OwnerData is a ref parameter, so the value the service returns reaches the
                // caller, on the retry path as well.
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Row is forwarded without the array normalization that AS_DataRequest and AS_GetRecords
        /// apply; the contract lists object[] as a known type for it.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, Int32 RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                // The retry resends the same Row and RequestType after the login has been
                // replayed.
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// The only IAppServer member that never retries. A communication failure is reported with
        /// the exception's own message instead of Message, while a timeout gets Message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // Params and OwnerData are ref parameters, so on success they carry back what the
                // service returned.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        #endregion IAppServer members

        #region Ix_

        //*** Implementación de metodos  interfaz .NET **** x_

        //Verificación de usuario y password de programa
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Saved before the call, so it holds the latest attempt even when this login
                // fails; InicializaServer replays whatever is stored here.
                g_data_in = p_data_in;
                object[] pDataOut;
                // p_data_in must be an object[]. Another type throws InvalidCastException inside
                // the try, and the general catch below turns it into a COMException.
                int x = com.ProgramLogin((object[])p_data_in, out pDataOut, out p_txtError);
                p_data_out = pDataOut;
                return x;
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // Connection failures and timeouts are returned rather than thrown: the result is
                // 0, p_data_out is set to the integer 0 and p_txtError holds the exception text.
                p_data_out = 0;
                p_txtError = ce.Message;
                return 0;
            }
            catch (TimeoutException te)
            {
                p_data_out = 0;
                p_txtError = te.Message;
                return 0;
            }
            catch (Exception e)
            {
                // Unlike the other members, this keeps only the message, without the type name.
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
        }

        //Metodo Generico para el llamado de api
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] LocalData;
            // DBNull input is sent as { "" }. Any other value must be an object[], and the cast
            // sits before the try, so a wrong type reaches COM as an unwrapped
            // InvalidCastException.
            if (pDataIN is System.DBNull)
            {
                LocalData = new object[1];
                LocalData[0] = "";
            }
            else
            {
                LocalData = (object[])pDataIN;
            }
            try
            {
                object[] LocalDataOut;
                int x = com.Generic(LocalData, out LocalDataOut);
                pDataOUT = LocalDataOut;
                return x;
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // No reconnect here: connection failures and timeouts are both reported with
                // Message.
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        //Buscar fecha del servidor
        public DateTime BuscarFechaServidor()
        {
            // From this member on, each reports non-fault failures as the type name, two spaces
            // and then the text, such as "System.TimeoutException" followed by Message. Of these
            // members, only EjecutarSQL retries.
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        //Actualizar salidas del programa
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                // pStCodProg is sent as given, without any local check.
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        //Buscar Path programa Arreglo
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT) 
        {
            try
            {
                object[] LocalDataOut;
                // pArrPrograma is cast inside the try, so a non-array value is reported as
                // "System.InvalidCastException", two spaces and the message.
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out LocalDataOut);
                // pDataOUT is assigned only after the call returns; on any failure the method ends
                // by exception.
                pDataOUT = LocalDataOut;
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        //Generar RMT
        public int GenerarRMT(object pDataIN) 
        {
            try
            {
                // pDataIN must be an object[]; the int status from the service is returned
                // unchanged.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        //Asigna empresa
        public void AsignaEmpresa(object pDataIN) 
        {
            try
            {
                // Nothing is returned, so success shows only in the absence of a COMException.
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        //Ejecutar transacción sql
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] LocalDataOut;
                // The service fills pStError; the output array is copied into pDataOUT only after
                // the call returns.
                int x = com.EjecutarSQL((object[])pDataIN, out LocalDataOut, out pStError);
                pDataOUT = LocalDataOut;
                return x;
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce) when (ce is EndpointNotFoundException || ce is CommunicationObjectFaultedException)
            {
                // EjecutarSQL retries once after a reconnect only when the request never reached
                // the server.
                InicializaServer();
                // The retry sends the same pDataIN on the new channel, after InicializaServer has
                // replayed the login.
                object[] LocalDataOut;
                int x = com.EjecutarSQL((object[])pDataIN, out LocalDataOut, out pStError);
                pDataOUT = LocalDataOut;
                return x;
            }
            catch (CommunicationException ce)
            {
                // The server may already have run the transaction, so it is not sent again.
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                // A timeout is reported without a retry.
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        //Api generico
        public int GenericMethod(object pDataIn, out object pDataOut, out string pStError) 
        {
            try
            {
                object[] LocalDataOut;
                // Unlike Generic, this method does not map DBNull input. DBNull fails the cast and
                // comes back as a COMException that names InvalidCastException.
                int x = com.GenericMethod((object[])pDataIn, out LocalDataOut, out pStError);
                pDataOut = LocalDataOut;
                return x;
            }
            catch (FaultException fe)
            {
                throw new System.Runtime.InteropServices.COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
  
        #endregion Ix_

        /// <summary>
        /// COM creates the object through this parameterless constructor; com stays null until
        /// Set_Appserver is called.
        /// </summary>
        public KNmIcfin() { }

        /// <summary>
        /// Rebuilds the channel from the saved endpoint values and repeats the saved login. Those
        /// values come from the last Set_Appserver and ProgramLogin calls.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_valueA, g_valueB);
            // Only a return of 1 counts as a failed login; it stops the retry and raises the
            // server's error text. Any other result, including the 0 that ProgramLogin returns on
            // a connection error or timeout, lets the caller go on to its retry.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Must be called before any other member. It closes or aborts the previous channel
        /// before replacing it.
        /// </summary>
        public void Set_Appserver(String valueA, String valueB)
        {
            // The values are saved before the old channel is released, so a later reconnect uses
            // the newest endpoint.
            g_valueA = valueA;
            g_valueB = valueB;
            // Releases the previous channel; on the first call com is null and this does nothing.
            Dispose();

            // Both values go to ServiceWrapper unchanged, and its Channel becomes the proxy that
            // every member uses.
            com = new ServiceWrapper<IKNmIcfinWCF>(valueA, valueB).Channel;
        }

        void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        //release objects
        public void Dispose()
        {
            // Does nothing while com is null. com is not cleared afterwards, so it keeps the
            // released channel until Set_Appserver replaces it.
            if (com != null)
            {
                // The proxy is handled through IClientChannel. Close on a faulted channel throws,
                // while Abort releases it at once, so the channel's state decides which one runs.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }
    }
}

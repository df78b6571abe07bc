// Stand-in for the application server: one instance a session, answering from the request,
// from the session's state and from an in-memory store of records by provider.

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KNmIcfinBD.ServiceReference;

namespace KNmIcfinServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmIcfinService : IKNmIcfinWCF
    {
        public static string User;
        public static string Password;
        /// <summary>Successful logins of every session.</summary>
        public static int Logins;

        // Shared by every session, as a database is.
        private static Dictionary<string, List<string>> records = new Dictionary<string, List<string>>();
        private static Dictionary<string, object[]> commands = new Dictionary<string, object[]>();

        private string user;
        private string empresa;
        private string salida;

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (!Equals(pDataIN[0], User) || !Equals(pDataIN[1], Password))
            {
                pDataOUT = null;
                pStError = "Usuario o clave no valido: " + pDataIN[0];
                return 1;
            }
            user = User;
            Logins++;
            pDataOUT = Answer(new object[0]);
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            RequireLogin();
            lock (records)
            {
                if (!records.ContainsKey(ProviderName))
                {
                    records[ProviderName] = new List<string>();
                }
                records[ProviderName].Add(Convert.ToString(Delta));
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            string[] found = Matching(ProviderName, CommandText, Params);
            RecsOut = found.Length;
            return string.Join("\n", found);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return string.Join("\n", Matching(ProviderName, "", Data));
        }

        public object AS_GetProviderNames()
        {
            RequireLogin();
            lock (records)
            {
                return string.Join(",", records.Keys.OrderBy(name => name));
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Provider(ProviderName);
            object[] command;
            lock (records)
            {
                commands.TryGetValue(ProviderName, out command);
            }
            OwnerData = command == null ? null : command[0];
            return command == null ? null : command[1];
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Provider(ProviderName)[Convert.ToInt32(Row)];
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Provider(ProviderName);
            lock (records)
            {
                commands[ProviderName] = new object[] { CommandText, Params };
            }
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            RequireLogin();
            pDataOUT = Answer(pDataIN);
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            RequireLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            RequireLogin();
            salida = pStCodProg;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            RequireLogin();
            pDataOUT = pArrPrograma.Select(programa => (object)("/programas/" + pStTipUsua + "/" + pStCodUsua + "/" + programa + " " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            RequireLogin();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            RequireLogin();
            empresa = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pStError = "";
            return Generic(pDataIN, out pDataOUT);
        }

        public int GenericMethod(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return EjecutarSQL(pDataIn, out pDataOut, out pStError);
        }

        /// <summary>The session's data followed by the request.</summary>
        private object[] Answer(object[] request)
        {
            return new object[] { user, empresa, salida }.Concat(request).ToArray();
        }

        private void RequireLogin()
        {
            if (user == null)
            {
                throw new FaultException("Sesion no iniciada");
            }
        }

        private List<string> Provider(string name)
        {
            RequireLogin();
            lock (records)
            {
                if (!records.ContainsKey(name))
                {
                    throw new FaultException("Proveedor desconocido: " + name);
                }
                return records[name];
            }
        }

        /// <summary>The provider's records that hold the text and every value.</summary>
        private string[] Matching(string name, string text, object[] values)
        {
            List<string> all = Provider(name);
            lock (records)
            {
                return all.Where(record => record.Contains(text) && values.All(value => record.Contains(Convert.ToString(value)))).ToArray();
            }
        }
    }
}

/*
 * Declares the COM-visible contract of the application-server client, which KNmIcfin implements.
 * Callers first run Set_Appserver to create the server channel, then ProgramLogin. The other
 * operations take object arrays passed as plain object and return results through out parameters.
 * Several of them also return an int status.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmIcfinBD
{
    [ComVisible(true)]
    [GuidAttribute("1C7A8EA2-F8B4-4B2E-8CDE-EDECE6DC0F59")]
    public interface IKNmIcfin
    {
        //Interface KNmIcfin
        void Set_Appserver(String valueA, String valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        /// <summary>
        /// Retried once after a reconnect when the request never reached the server.
        /// </summary>
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int GenericMethod(object pDataIn, out object pDataOut, out string pStError);
    }
}

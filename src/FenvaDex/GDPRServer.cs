/*
 * Sends one GDPR consent decision to the server through EvrarioRequests.GDPR.Update.
 * UpdateGDPRAgreed logs the decision and packs the version, a consented or refused status and the
 * caller's time into a one-element consent record. It passes GDPRError as the failure handler and
 * GDPRSuccess as the success handler.
 */
using Core.Debugging;
using Core.Utils;
using System.Collections;

namespace FenvaDex
{
    public class GDPRServer : BaseServer
    {
        public GDPRServer(RequestBaseBehaviour myDelegateCreate = null) : base(myDelegateCreate)
        {
        }

        public void UpdateGDPRAgreed(string version, bool agreed, long time)
        {
            Debugger.Log("gdpr (" + version + ") agreed: " + agreed + ", at time: " + time, Debugger.Severity.MESSAGE, Debugger.IMPORTANCE.HIGH);
            var record = new LanneVik.GDPRConsentRecord.Element[1];

            var element = new LanneVik.GDPRConsentRecord.Element();

            element.consentID = version;
            // The bool becomes a status string: agreed true sends "consented" and false sends
            // "refused".
            element.status = agreed ? "consented" : "refused";
            element.deviceTime = time;

            record[0] = element;


            var myOptions = new EvrarioRequests.GDPR.GDPROptions(record);
            EvrarioRequests.GDPR.Update(myOptions, GDPRError, GDPRSuccess, null);
        }

        private void GDPRSuccess(Evrario.ResponseObjectHandler response)
        {
            Debugger.Log("GDPRSuccess", Debugger.Severity.MESSAGE, Debugger.IMPORTANCE.HIGH);
        }

        private void GDPRError(Hashtable error)
        {
        }
    }
}

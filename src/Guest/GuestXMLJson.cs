using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using Jayrock.Json;
using Jayrock.Json.Conversion;

namespace Guest
{
    /// <summary>
    /// Builds push-notification payloads and posts them to the push service whose URL is the
    /// PushURL appSetting. Every public method starts by calling ClearErrors.
    /// </summary>
    public class GuestXMLJson
    {
        Boolean cErrorFlag;
        string cErrorLog;

        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        public bool ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }

        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }

        public GuestXMLJson()
        {
        }

        /// <summary>
        /// The notification payload as JSON text, for example
        /// {"EventId":7,"OccId":12,"UserId":31,"Type":"UpdateOccasion","Message":"Alert! ..."}.
        /// Returns null with ErrorFlag set on failure.
        /// </summary>
        public string JsonForSendNotification(int vEventId, string vMessage, int vUserId, string vType, int vOccId)
        {
            try
            {
                ClearErrors();
                Dictionary<string, object> oPayload = new Dictionary<string, object>();
                oPayload.Add("EventId", vEventId);
                oPayload.Add("OccId", vOccId);
                oPayload.Add("UserId", vUserId);
                oPayload.Add("Type", vType);
                oPayload.Add("Message", vMessage);
                return JsonConvert.ExportToString(oPayload);
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "JsonForSendNotification :" + e.Message;
                return null;
            }
        }

        /// <summary>
        /// Posts {"to": token, "title": title, "data": payload} as application/json to PushURL and
        /// returns true when the service answers 2xx. A non-2xx answer returns false with the
        /// status in ErrorLog but ErrorFlag left false, so callers go on to the next token. A
        /// missing URL, an unreadable payload or an unreachable service sets ErrorFlag.
        /// </summary>
        public bool SendNotification(string vToken, string vTitle, string vJson)
        {
            try
            {
                ClearErrors();
                string sPushURL = ConfigurationManager.AppSettings["PushURL"];
                if (string.IsNullOrEmpty(sPushURL))
                {
                    throw new Exception("appSetting PushURL is not set");
                }

                // The payload is embedded as JSON, not as a quoted string. A null payload is sent
                // as null.
                JsonObject oBody = new JsonObject();
                oBody["to"] = vToken;
                oBody["title"] = vTitle;
                oBody["data"] = string.IsNullOrEmpty(vJson) ? null : JsonConvert.Import(vJson);
                byte[] aBody = Encoding.UTF8.GetBytes(oBody.ToString());

                HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(sPushURL);
                oRequest.Method = "POST";
                oRequest.ContentType = "application/json";
                oRequest.ContentLength = aBody.Length;
                oRequest.Timeout = 10000;
                using (Stream oStream = oRequest.GetRequestStream())
                {
                    oStream.Write(aBody, 0, aBody.Length);
                }

                HttpWebResponse oResponse = null;
                try
                {
                    oResponse = (HttpWebResponse)oRequest.GetResponse();
                }
                catch (WebException we)
                {
                    // WebRequest throws for 4xx and 5xx answers. Those are refusals of this
                    // message, not failures of the call.
                    if (we.Status != WebExceptionStatus.ProtocolError || we.Response == null)
                    {
                        throw;
                    }
                    oResponse = (HttpWebResponse)we.Response;
                }

                using (oResponse)
                {
                    int iStatus = (int)oResponse.StatusCode;
                    if (iStatus >= 200 && iStatus < 300)
                    {
                        return true;
                    }
                    cErrorLog = "SendNotification :push service answered " + iStatus;
                    return false;
                }
            }
            catch (Exception e)
            {
                cErrorFlag = true;
                cErrorLog = "SendNotification :" + e.Message;
                return false;
            }
        }
    }
}

/*
 * Builds the same save-the-date views as the JSON class but writes them as XML files, with a utf-8
 * declaration, to a path the caller gives. These methods return true on success and false on
 * failure. Each one clears the error state, fetches rows through ocEM and throws with
 * ocEM.ErrorLog when a table is null. It then adds one child element per row under a single root,
 * and saves only after every row is built. One overload of GetSaveTheDate returns JSON instead,
 * holding just the event's last image. Failures set ErrorFlag and an ErrorLog prefixed with the
 * method name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System.Xml;

namespace Event
{
    public class SaveTheDateWeb
    {

        /// <summary>
        /// Called at the start of every public method, so the error fields reflect only the latest
        /// call.
        /// </summary>
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        /// <summary>
        /// Besides the false or empty return value, this is the only failure signal; exceptions
        /// never leave these methods.
        /// </summary>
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

        private bool cErrorFlag;
        private string cErrorLog;
        /// <summary>
        /// Created per instance in the constructor and used for every lookup in this class.
        /// </summary>
        private EventMgnt ocEM;

        Common.clsComman ocComm = new Common.clsComman();

        public SaveTheDateWeb()
        {
            ocEM = new EventMgnt();
        }

        //-----Convert to Json format--------
        private string giveJson(Object convertme)
        {
            // Used only by the JSON overload of GetSaveTheDate; the other methods write XML files
            // instead.
            string json = JsonConvert.ExportToString(convertme);
            return json;
        }

        public bool GetSaveTheDateMaster(string pFilePath)
        {
            try
            {
                ClearErrors();
                DataTable mDT = ocEM.GetSaveTheDateMaster();
                if (mDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                // An XmlDocument requires the declaration to be its first child, so it is appended
                // before the root element; appending it afterwards would throw.
                XmlDocument xmlAllDoc = new XmlDocument();
                XmlDeclaration xmldeclaration = xmlAllDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlAllDoc.AppendChild(xmldeclaration);
                XmlElement xmlSTDMaster = xmlAllDoc.CreateElement("STDMaster");
                xmlAllDoc.AppendChild(xmlSTDMaster);

                // Each row becomes an STD element with STDId, STDImage and ImageURL children in
                // that order; an empty table leaves only the STDMaster root.
                foreach (DataRow dr in mDT.Rows)
                {
                    int STDId = Convert.ToInt32(dr["STDId"]);
                    string vSTDImage = Convert.ToString(dr["STDImage"]);

                    XmlElement xmlSTD = xmlAllDoc.CreateElement("STD");
                    xmlSTDMaster.AppendChild(xmlSTD);

                    XmlElement xmlSTDIdx = xmlAllDoc.CreateElement("STDId");
                    xmlSTDIdx.InnerText = Convert.ToString(STDId);
                    xmlSTD.AppendChild(xmlSTDIdx);

                    XmlElement xmlSTDImage = xmlAllDoc.CreateElement("STDImage");
                    xmlSTDImage.InnerText = vSTDImage;
                    xmlSTD.AppendChild(xmlSTDImage);

                    string vImgUrl = string.Empty;
                    if (vSTDImage != "")
                    {
                        string vImgPath = ocComm.GetURL() + "SaveTheDateMaster";
                        vImgUrl = vImgPath + "//" + vSTDImage;
                    }
                    XmlElement xmlImageURL = xmlAllDoc.CreateElement("ImageURL");
                    xmlImageURL.InnerText = vImgUrl;
                    xmlSTD.AppendChild(xmlImageURL);
                }
                // Saving happens only after all rows are built, so a failing row writes no file
                // and leaves any existing file at pFilePath as it was; on success that file is
                // replaced.
                xmlAllDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                // Returns false and leaves the reason in ErrorLog; the exception is not rethrown.
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDateMaster :" + ex.Message;
                return false;
            }
        }
        public bool GetSaveTheDateDateils(int vSTDId, int vEventId, string pFilePath)
        {
            try
            {
                ClearErrors();
                DataTable bgDT = ocEM.GetEventBrideGroom(vEventId);
                if (bgDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                int vBrideId = 0;
                string vBrideName = string.Empty;
                int vGroomId = 0;
                string vGroomName = string.Empty;
                // Same split as the JSON version: UserType 3 fills the bride name, any other type
                // fills the groom name, and later rows overwrite earlier ones.
                foreach (DataRow brideGroom in bgDT.Rows)
                {
                    if (Convert.ToInt32(brideGroom["UserType"]) == 3)
                    {
                        vBrideId = Convert.ToInt32(brideGroom["UserId"]);
                        vBrideName = Convert.ToString(brideGroom["FirstName"]);
                    }
                    else
                    {
                        vGroomId = Convert.ToInt32(brideGroom["UserId"]);
                        vGroomName = Convert.ToString(brideGroom["FirstName"]);
                    }
                }
                DataTable mDT = ocEM.GetSaveTheDateDateils(vSTDId);
                if (mDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                XmlDocument xmlAllDoc = new XmlDocument();
                XmlDeclaration xmldeclaration = xmlAllDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlAllDoc.AppendChild(xmldeclaration);
                XmlElement xmlSTDDetails = xmlAllDoc.CreateElement("STDDetails");
                xmlAllDoc.AppendChild(xmlSTDDetails);

                foreach (DataRow data in mDT.Rows)
                {
                    XmlElement xmlSTDDetail = xmlAllDoc.CreateElement("STDDetail");
                    xmlSTDDetails.AppendChild(xmlSTDDetail);

                    string vDataText = Convert.ToString(data["DataText"]);
                    string vImageSize = Convert.ToString(data["ImageSize"]);
                    string vImageFont = Convert.ToString(data["ImageFont"]);
                    string vImageColor = Convert.ToString(data["ImageColor"]);
                    string vImagehorizonX = Convert.ToString(data["ImagehorizonX"]);
                    string vImageverticalY = Convert.ToString(data["ImageverticalY"]);
                    int vImageFlag = Convert.ToInt32(data["ImageFlag"]);
                    string vImageBackGround = Convert.ToString(data["BackGroundImg"]);

                    // The Data element is appended before its text is chosen, so a flag outside 1
                    // to 7 still yields an empty Data element; the JSON version omits the key in
                    // that case.
                    XmlElement xmlData = xmlAllDoc.CreateElement("Data");
                    xmlSTDDetail.AppendChild(xmlData);

                    if (vImageFlag == 1)
                    {
                        // Fixed text written in the code; the JSON class writes different fixed
                        // text for the same flag.
                        xmlData.InnerText = "Sample Hall";
                    }
                    else if (vImageFlag == 2)
                    {
                        xmlData.InnerText = vBrideName;
                    }
                    else if (vImageFlag == 3)
                    {
                        xmlData.InnerText = vDataText;
                    }
                    else if (vImageFlag == 4)
                    {
                        xmlData.InnerText = vGroomName;
                    }
                    else if (vImageFlag == 5)
                    {
                        // A fixed date with no vSTDId special case; "dd MMM yyyy" gives the
                        // abbreviated month name in the current culture.
                        DateTime eventDate = new DateTime(2021, 05, 29);
                        xmlData.InnerText = eventDate.ToString("dd MMM yyyy");
                    }
                    else if (vImageFlag == 6)
                    {
                        // Only the time of day is used; "HH:mm" prints it in 24-hour form, giving
                        // "10:00", where the JSON class writes "10:00 A.M.".
                        DateTime eventTime = new DateTime(1900, 1, 1, 10, 00, 00);
                        xmlData.InnerText = eventTime.ToString("HH:mm");
                    }
                    else if (vImageFlag == 7)
                    {
                        xmlData.InnerText = "Sample Estate, Sample Park, Sample Town, EF3 4GH";
                    }


                    // Layout children follow Data in a fixed order: ImageSize, ImageFont,
                    // ImageColor, ImagehorizonX, ImageverticalY, ImageFlag, then ImageURL.
                    XmlElement xmlImageSize = xmlAllDoc.CreateElement("ImageSize");
                    xmlImageSize.InnerText = vImageSize;
                    xmlSTDDetail.AppendChild(xmlImageSize);

                    XmlElement xmlImageFont = xmlAllDoc.CreateElement("ImageFont");
                    xmlImageFont.InnerText = vImageFont;
                    xmlSTDDetail.AppendChild(xmlImageFont);

                    XmlElement xmlImageColor = xmlAllDoc.CreateElement("ImageColor");
                    xmlImageColor.InnerText = vImageColor;
                    xmlSTDDetail.AppendChild(xmlImageColor);

                    XmlElement xmlImagehorizonX = xmlAllDoc.CreateElement("ImagehorizonX");
                    xmlImagehorizonX.InnerText = vImagehorizonX;
                    xmlSTDDetail.AppendChild(xmlImagehorizonX);

                    XmlElement xmlImageverticalY = xmlAllDoc.CreateElement("ImageverticalY");
                    xmlImageverticalY.InnerText = vImageverticalY;
                    xmlSTDDetail.AppendChild(xmlImageverticalY);

                    XmlElement xmlImageFlag = xmlAllDoc.CreateElement("ImageFlag");
                    xmlImageFlag.InnerText = Convert.ToString(vImageFlag);
                    xmlSTDDetail.AppendChild(xmlImageFlag);

                    string vImgUrl = string.Empty;
                    if (vImageBackGround != "")
                    {
                        string vImgPath = ocComm.GetURL() + "SaveTheDateBackGround";
                        vImgUrl = vImgPath + "//" + vImageBackGround;
                    }
                    XmlElement xmlImageURL = xmlAllDoc.CreateElement("ImageURL");
                    xmlImageURL.InnerText = vImgUrl;
                    xmlSTDDetail.AppendChild(xmlImageURL);
                }
                // The file is written only once the whole document is built; any earlier exception
                // skips this line.
                xmlAllDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDateDateils :" + ex.Message;
                return false;
            }
        }
        public bool GetSaveTheDate(int vEventId, string pFilePath)
        {
            try
            {
                ClearErrors();
                DataTable mDT = ocEM.GetSaveTheDate(vEventId);
                if (mDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }

                XmlDocument xmlAllDoc = new XmlDocument();
                XmlDeclaration xmldeclaration = xmlAllDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlAllDoc.AppendChild(xmldeclaration);
                // The root is Datas, with one Data element per row; an event with no rows still
                // produces a file holding an empty root.
                XmlElement xmlDatas = xmlAllDoc.CreateElement("Datas");
                xmlAllDoc.AppendChild(xmlDatas);

                int vSTDId = 0;
                string vSTDImage = string.Empty;
                foreach (DataRow dr in mDT.Rows)
                {
                    XmlElement xmlData = xmlAllDoc.CreateElement("Data");
                    xmlDatas.AppendChild(xmlData);

                    vSTDId = Convert.ToInt32(dr["STDId"]);
                    vSTDImage = Convert.ToString(dr["STDImage"]);
                    int vFavoriteFlag = Convert.ToInt32(dr["FavoriteFlag"]);
                    int vSelectedFlag = Convert.ToInt32(dr["SelectedFlag"]);

                    XmlElement xmlSTDId = xmlAllDoc.CreateElement("STDId");
                    xmlSTDId.InnerText = Convert.ToString(vSTDId);
                    xmlData.AppendChild(xmlSTDId);

                    XmlElement xmlSTDImage = xmlAllDoc.CreateElement("STDImage");
                    xmlSTDImage.InnerText = vSTDImage;
                    xmlData.AppendChild(xmlSTDImage);

                    string vImgUrl = string.Empty;
                    if (vSTDImage != "")
                    {
                        string vImgPath = ocComm.GetURL() + "SaveTheDate";
                        // Same per-event folder layout as the JSON classes: GetURL(), then
                        // SaveTheDate, the event id and the file name, joined with "//".
                        vImgUrl = vImgPath + "//" + vEventId + "//" + vSTDImage;
                    }
                    XmlElement xmlImageURL = xmlAllDoc.CreateElement("ImageURL");
                    xmlImageURL.InnerText = vImgUrl;
                    xmlData.AppendChild(xmlImageURL);

                    // Both flag columns must convert to int; a DBNull value throws before Save, so
                    // no file is written.
                    XmlElement xmlFavoriteFlag = xmlAllDoc.CreateElement("FavoriteFlag");
                    xmlFavoriteFlag.InnerText = Convert.ToString(vFavoriteFlag);
                    xmlData.AppendChild(xmlFavoriteFlag);

                    XmlElement xmlSelectedFlag = xmlAllDoc.CreateElement("SelectedFlag");
                    xmlSelectedFlag.InnerText = Convert.ToString(vSelectedFlag);
                    xmlData.AppendChild(xmlSelectedFlag);
                }
                xmlAllDoc.Save(pFilePath);

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDate :" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// JSON overload that returns one image for the event rather than a list: only the last
        /// row's STDImage survives the loop.
        /// </summary>
        public string GetSaveTheDate(int vEventId)
        {
            try
            {
                ClearErrors();
                DataTable mDT = ocEM.GetSaveTheDate(vEventId);
                if (mDT == null)
                {
                    throw new Exception(ocEM.ErrorLog);
                }
                string vSTDImage = string.Empty;
                foreach (DataRow dr in mDT.Rows)
                {
                    vSTDImage = Convert.ToString(dr["STDImage"]);
                }
                Dictionary<string, object> objRes = new Dictionary<string, object>();
                objRes.Add("STDImage", vSTDImage);
                string vImgUrl = string.Empty;
                // With no rows vSTDImage stays empty, giving {"STDImage":"","ImageURL":""} instead
                // of an error.
                if (vSTDImage != "")
                {
                    string vImgPath = ocComm.GetURL() + "SaveTheDate";
                    vImgUrl = vImgPath + "//" + vEventId + "//" + vSTDImage;
                }
                objRes.Add("ImageURL", vImgUrl);
                return giveJson(objRes);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetSaveTheDate :" + ex.Message;
                // Failure returns an empty string, as the read methods of SaveTheDate do.
                return string.Empty;
            }
        }
    }
}

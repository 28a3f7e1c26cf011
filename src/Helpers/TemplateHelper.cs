using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PhantomUI.ViewModels;
using System.Xml;
using PhantomUI.Helpers;
using System.Net;
using System.IO.Compression;

namespace PhantomUI.Helpers
{
    public static class TemplateHelper
    {
        //DOWNLOAD THE TEMPLATE ON THE SPECIFIED LOCATION
        public static void DownloadTemplate(string templateId, string category)
        {           
            // FOR ID T1 THE ZIP COMES FROM TEMPLATES_SERVER_URL + "zips/t1.zip" AND IS SAVED AS
            // T1.ZIP BESIDE THE T1 FOLDER, NOT INSIDE IT, SO IT IS NOT AMONG THE EXTRACTED FILES.
            string templateUrl = Constants.TEMPLATES_SERVER_URL + "zips/" + templateId + ".zip";
            string templatesFolder = Constants.TEMPLATES_FOLDER + "\\" + templateId;
            string zipPath = Constants.TEMPLATES_FOLDER + "\\" + templateId + ".zip";

            // AN EXISTING FOLDER COUNTS AS INSTALLED, EVEN WHEN EMPTY, SO THE TEMPLATE IS NOT
            // DOWNLOADED AGAIN.
            if (Directory.Exists(templatesFolder))
                return;

            Directory.CreateDirectory(templatesFolder);

            try
            {
                using (WebClient downloadTemplateWebClient = new WebClient())
                    downloadTemplateWebClient.DownloadFile(templateUrl, zipPath);

                //UNZIP THE FILE ON THE TEMPLATES FOLDER
                ZipFile.ExtractToDirectory(zipPath, templatesFolder);
            }
            catch
            {
                //A LEFT FOLDER WOULD COUNT AS INSTALLED, SO THE NEXT CALL COULD NOT INSTALL IT
                Directory.Delete(templatesFolder, true);
                throw;
            }
            // THE ZIP IS REMOVED ONLY AFTER A SUCCESSFUL EXTRACTION, BECAUSE A FAILURE RETHROWS
            // BEFORE THIS LINE.
            DeleteFile(zipPath);
        }
        //DELETES A SPECIFIED FILE  
        public static void DeleteFile(string fileLocation)
        {
            if (System.IO.File.Exists(fileLocation))
            {
                System.IO.File.Delete(fileLocation);
            }
        }

        //TURNS XML INTO OBSERVABLE COLLECTION
        public static ObservableCollection<TemplateViewModel> XMLtoList(string templateDocumentPath)
        {
            XmlDocument doc = new XmlDocument();
            //LOAD XML FILE FROM STORAGE
            doc.Load(templateDocumentPath);
            //LOAD NODES FROM XML DOCUMENT
            XmlNodeList nodes = doc.DocumentElement.SelectNodes("/phantomStore/template");

            //OBSERVABLE COLLECTION
            ObservableCollection<TemplateViewModel> templates = new ObservableCollection<TemplateViewModel>();
            //FOR EACH TEMPLATE INSIDE XML INSERT INTO OBSERVABLE COLLECTION
            foreach (XmlNode template in nodes)
            {
                // A TEMPLATE WITHOUT AN ID OR NAME NODE THROWS, WHILE A MISSING CATEGORY GIVES
                // NULL.
                var item = new TemplateViewModel
                {   Id = template.SelectSingleNode("id").InnerText,
                    Name = template.SelectSingleNode("name").InnerText,
                    Category = template.SelectSingleNode("category")?.InnerText
                };

                // FOR ID T1 THIS IS TEMPLATES_FOLDER\T1\T1_01.JPG.
                item.ImagePath = Constants.TEMPLATES_FOLDER + "\\" + item.Id + "\\" + item.Id + "_01.jpg";
                item.ThumbPath = Constants.TEMPLATES_FOLDER + "\\" + item.Id + "\\" + item.Id + "_thumb.jpg";
                // EVERY ENTRY IS MARKED INSTALLED HERE. StoreXMLtoList RESETS THE FLAG FROM THE
                // FOLDERS ON DISK.
                item.IsTmpInstalled = true;
                templates.Add(item);
            }
            return templates;
        }

        //READS THE STORE'S XML: EACH TEMPLATE WITH ITS CATEGORY, INSTALLED WHERE ITS FOLDER EXISTS
        public static ObservableCollection<TemplateViewModel> StoreXMLtoList(string storeDocumentPath)
        {
            ObservableCollection<TemplateViewModel> templates = XMLtoList(storeDocumentPath);
            foreach (TemplateViewModel template in templates)
                template.IsTmpInstalled = Directory.Exists(Constants.TEMPLATES_FOLDER + "\\" + template.Id);
            return templates;
        }

        //! Used to remove the template with the given id from the XML file
        public static void DeleteTemplate(string file, string templateId)
        {
            var doc = XDocument.Load(file);
            // ToList COPIES THE MATCHES SO THAT REMOVING THEM DOES NOT DISTURB THE LOOP. EVERY
            // TEMPLATE WITH THE ID IS REMOVED, NOT ONLY THE FIRST.
            foreach (var template in doc.Descendants("template").ToList())
            {
                if (template.Element("id").Value == templateId)
                    template.Remove();
            }
            doc.Save(file);
        }
        //! Used to encrypt the password settings and save them to the given file
        public static void SavePassword(string path, string userSid, List<PasswordSymbolViewModel> selectedSymbols, string template, string password)
        {
            string phantompassword = "";
            // SYMBOL CODES ARE JOINED IN SELECTION ORDER, AND AN EMPTY LIST GIVES AN EMPTY
            // PHANTOMPASS.
            for (int i = 0; i < selectedSymbols.Count; i++)
                phantompassword += selectedSymbols[i].SymbolCode;

            string settings;
            settings = "";
            settings += "[Settings]\n";
            settings += "template=" + template + "\n";
            settings += "winpass=" + password + "\n";
            settings += "phantompass=" + phantompassword + "\n";
            // THE WHOLE SETTINGS TEXT IS ENCRYPTED AS ONE STRING. CreateText THEN OVERWRITES ANY
            // FILE ALREADY AT PATH.
            string encryptedSettings = Win32APICalls.Encrypt(Win32APICalls.KeyType.MachineKey, settings, null, "My password Data");
            StreamWriter sw = File.CreateText(path);
            sw.Write(encryptedSettings);
            sw.Close();
        }
    }
}

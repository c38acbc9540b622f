using System;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TALVERIO_A.Properties;

namespace TALVERIO
{
   
    class LogMenager
    {

        /// <summary>
        /// Accepts names with four or five underscore-separated parts whose first part is "TALVERIO"; a
        /// five-part name with "F" as its second part is a partial log and is never sent. Example:
        /// "TALVERIO_M_2020-01-01_10;00;00_42.log" splits into 5 parts, second "M", so it is sent.
        /// </summary>
        static bool isToSend(String name)
        {
            String[] parts = name.Split('_');
            int n = parts.Length;
            if (n != 4 && n != 5)
                return false;

            if (parts[0] != "TALVERIO")
                return false;

            if (n == 5 && parts[1] == "F")
                return false;
            
            return true;
        }

        /// <summary>
        /// Guards the server's reply keys before they are used as file names: empty names, names
        /// with invalid characters, "." and ".." are rejected.
        /// </summary>
        static bool isLogFileName(String name)
        {
            return !String.IsNullOrEmpty(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "."
                && name != "..";
        }
      

        public static void Run()
        {
            ///////////////////////////
            //tworze plik logow programu 
            String userDir = Common.getUserDir();
            // The agent's own log goes into the same folder it scans, so it is also offered for
            // upload.
            String debugDir = Path.Combine(userDir, "debug");
            Directory.CreateDirectory(debugDir);
            String archive = Path.Combine(userDir, "archive");
            ////
            String debugFile = debugDir + "\\TALVERIO_A_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + Process.GetCurrentProcess().Id + ".log";

            // FileShare.ReadWrite lets the upload step reopen this file for reading while it is
            // still being written.
            Deb.file = new StreamWriter(File.Open(debugFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
            ////////
            RegistryKey currentUser = Registry.CurrentUser;
            RegistryKey state = currentUser.CreateSubKey("Software\\VelmeZo\\TALVERIO\\State");
            /////
            //archiwizacja logow 
            Directory.CreateDirectory(archive);
            ///

            Setting set = Common.getSetting();
            Login log = set.GetLogin();
            Deb.print("dane do logowania: " + log);
            ///
            //
            int passes = 86400;
            
            // Runs forever, one pass about every second; every exception is logged and the loop
            // goes on.
            while (true)
            {
                try
                {
                    // Counts passes; it starts at 86400 so the first pass already runs the 30-day
                    // cleanup, then roughly once every 86400 passes.
                    passes++;
                    if (Common.getNewSetting(ref set))
                        log = set.GetLogin();
                    // This snapshot is used for merging, the send list and archiving alike; files
                    // created later wait for the next pass.
                    String[] fileArray = Directory.GetFiles(debugDir);

                    Dictionary<string, long> filesSize = new Dictionary<string, long>();
                    // ogarnianie wlasnego loga programu 
                    String logFile = "aaa";
                    // szukanie ostatniego loga do wysyłania tylko te czasem istnieje mała luka czasu gdy ktoś trzyma go kiedy nastepuje zmiana pliku
                    foreach (string item in fileArray)
                    {
                        // The merge target is the TALVERIO_M file whose full path sorts highest; with
                        // the timestamp format in the name, that is the newest one.
                        if (Path.GetFileName(item).StartsWith("TALVERIO_M")) 
                        {
                            if (logFile == "aaa" || item.CompareTo(logFile) > 0)
                            {
                                logFile = item;
                            }
                        }

                    }
                    Deb.print(logFile);
                    // "aaa" is a marker meaning no TALVERIO_M file was found.
                    if (logFile == "aaa")
                    {
                        //w razie gdy nie istnieje plik tworzymy nowy
                        logFile = debugDir + "\\TALVERIO_M_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + Process.GetCurrentProcess().Id + ".log";
                    }
                    else
                    {   //w razie gdy istniejacy plik jest za duży dostajemy nowy
                        FileInfo logInfo = new FileInfo(logFile);
                        // Above 10,000,000 bytes a new TALVERIO_M file is started instead of growing
                        // the current one.
                        if (logInfo.Length > 10000000)
                        {
                            logFile = debugDir + "\\TALVERIO_M_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + Process.GetCurrentProcess().Id + ".log";
                        }
                    }

                    // Partial FENTATO logs are appended to the current TALVERIO_M file and then deleted;
                    // a file locked by another process throws and is left for the next pass.
                    using (FileStream fileStream = new FileStream(logFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    {
                        // łączenie logów z innmi z archiwum
                        foreach (String item in fileArray)
                        {
                            if (Path.GetFileName(item).StartsWith("FENTATO"))
                            {
                                try
                                {
                                    MemoryStream copied = new MemoryStream();
                                    using (FileStream file = new FileStream(item, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                                    {
                                        byte[] contents = new byte[1024];
                                        int bytesRead = 0;
                                        while ((bytesRead = file.Read(contents, 0, contents.Length)) != 0)
                                        {
                                            copied.Write(contents, 0, bytesRead);
                                        }
                                    }
                                    // The content is appended only once the source is deleted, so a
                                    // failed read or delete leaves the whole file for the next pass.
                                    System.IO.File.Delete(item);
                                    copied.WriteTo(fileStream);
                                }
                                catch(Exception e)
                                {

                                }
                            }
                        }
                    }
                    //wysyłanie logów

                    JArray logArray = new JArray();
                    foreach (String item in fileArray)
                    {
                        String name = Path.GetFileName(item);
                        if(isToSend(name))
                            logArray.Add(name);
                    }
                    
                    //przygotowanie wiadoosci
                    Dictionary<string, string> giveDict = new Dictionary<string, string>();
                    
                    // The list of sendable names goes to the server as a JSON array in the "get"
                    // field.
                    giveDict.Add("get", logArray.ToString());
                    #region wiadomosc
                    String message = Common.encodeDictToUrl(giveDict);
                    JObject res = null;
                    String resStr = "";
                    try
                    {
                        resStr = Common.post(message, ref log, "logs.php");
                        // A null reply skips this pass; the finally block still sleeps.
                        if (resStr == null) continue;
                        // An empty JSON array is turned into an empty object so that JObject.Parse
                        // accepts it.
                        if (resStr == "[]") resStr = "{}";
                        res = JObject.Parse(resStr);
                    }
                    catch (Exception e)
                    {
                        Deb.print("nie udalo się sparsowac odpowiedzi: " + resStr + "\nblad:" + e, "W");
                        continue;
                    }

                    foreach (KeyValuePair<string, JToken> dict in res)
                    {
                        if (!isLogFileName(dict.Key))
                            continue;
                        // Each reply entry holds the byte offset the server already has for that
                        // file; Add throws on a duplicate key, and the outer handler then ends the
                        // pass.
                        filesSize.Add(dict.Key, (long)Common.GetNumber(dict.Value));
                    }
                    #endregion
                    //wysyłanie plików
                    //debug
                    // Mono reads a key once per opening; reopened, it shows what other programs wrote since.
                    state.Close();
                    state = currentUser.CreateSubKey("Software\\VelmeZo\\TALVERIO\\State");
                    String logs = (String)state.GetValue("Logs");
                    bool isDebug = false;
                    // A non-zero "Logs" registry value turns on debug mode: files with unsent data
                    // are kept in the upload set instead of being archived.
                    if (logs != null && logs != "0")
                    {
                        isDebug = true;
                    }
  
                    foreach (JToken item in logArray)
                    {
                        String fileName = (string)item;
                        String path = debugDir + "//" + fileName;
                        long size = 0;
                        if (filesSize.ContainsKey(fileName))
                        {
                            size = filesSize[fileName];
                        }
                        //sprawdzanie rozmiaru pliku
                        FileInfo fileInfo = new FileInfo(path);
                        long length = fileInfo.Length;
                        //
                        long has = length - size;
                        if (has > 0 && isDebug)
                        {
                            filesSize[fileName] = size;
                            continue;
                        }

                        if (filesSize.ContainsKey(fileName))
                        {
                            // Files that are not kept are dropped from the upload set and moved to
                            // the archive.
                            filesSize.Remove(fileName);
                        }

                        // The current merge log and this process's own log are never archived
                        // while in use.
                        if (fileName != Path.GetFileName(logFile) && fileName != Path.GetFileName(debugFile))
                        {
                            try
                            {
                                // Opening with no sharing fails if another process holds the file,
                                // so a file still in use is not moved.
                                using (FileStream lockStream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
                                {
                                }
                                System.IO.File.Move(path, archive + "//" + fileName);
                            }
                            catch (Exception e)
                            {

                            }
                        }
                    }
                    // Only the keys left in filesSize are uploaded, each starting from its stored
                    // offset.
                    UploadFilesToRemoteUrl(filesSize,  debugDir, log);

                    if(passes > 86400)
                    {
                        #region archiwizacji ostatnie 30 dni
                        fileArray = Directory.GetFiles(archive);
                        DateTime nowTime = DateTime.Now;
                        foreach (String item in fileArray)
                        {
                            FileInfo fileInfo = new FileInfo(item);
                            // Archived files last written more than 30 days ago are deleted.
                            if((nowTime - fileInfo.LastWriteTime).TotalDays > 30)
                            {
                                File.Delete(item);
                            }
                        }
                        #endregion
                        passes = 0;
                    }
                }
                catch (WebException e)
                {
                    Deb.print("brak polaczenia: " + e, "W");
                    if (e.Response != null) e.Response.Close();
                }
                catch (IOException e)
                {
                    Deb.print("brak polaczenia: " + e, "W");
                }
                catch (Exception e)
                {
                    Deb.print("nie znany blad: " + e, "E");
                }
                finally
                {
                    Thread.Sleep(1000);
                }
            }


        }

        /// <summary>
        /// wysylanie plikow
        /// </summary>
        public static int UploadFilesToRemoteUrl(Dictionary<string, long> filesSize, String debugDir, Login login)
        {
            //
            // You should read Form contenttype section in RFC 1867 - "Returning Values from Forms:  multipart/form-data"
            // It specificies that the first line of a form is the separatorstring itself.
            // In the case of a NameValueCollection, there are many pieces separated by the separator string.
            // The last separator has two dashes at the end of the separator string.
            //
            //获取服务器 
            int serv = -1;
            // Picks the first server whose count is below 10; if there is none, nothing is sent
            // and 0 is returned.
            for(int i = 0;i < login.GetServers().Length;i++)
            {
                Address ad = login.GetServers()[i];
                if(ad.GetCount() < 10)
                {
                    serv = i;
                    break;
                }
            }
            if (serv == -1)
                return 0;
            // set a boundary string
            string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

         
           
            // create the HttpWebRequest
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(login.GetServers()[serv].GetUrl() + "//logs.php");
            // set some variables to indicate we are sending a file of type "multipart/form-data"
            httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
            // indicate we are going to send a request "POST"
            httpWebRequest.Method = "POST";
            // unsure what this is but try it
            httpWebRequest.KeepAlive = true;
            // assume credentials are passed inside this method or that they are pregranted
            httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
            // create our stream to memory to receive our parameter information and file bytes to be sent
            Stream formDataStream = new System.IO.MemoryStream();
            // before we start any work, specify our ending boundary marker
            byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            // label our ByteArray
            byte[] bytes;
            // set the string that will be used to separate the elements we are sending in our POST


            string formdataTemplate =
                "\r\n--" + boundary +
                "\r\nContent-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";
            // format our string for the id
            string s = String.Format(formdataTemplate, "id", login.GetId());
            // convert our string to bytes for transmission
            bytes = Encoding.UTF8.GetBytes(s);
            // hand this data to our memory stream to be transmitted
            formDataStream.Write(bytes, 0, bytes.Length);

            //formatoat stringa installacji
            s = String.Format(formdataTemplate, "installation", login.GetInstallation());
            bytes = Encoding.UTF8.GetBytes(s);
            formDataStream.Write(bytes, 0, bytes.Length);

            // formatowanie stringa set ktory informuje jakei dane rozmiary wysylajacych plików serwer ma
            //wysyłac i od jakych pocyztac
            JObject ob = new JObject();
            foreach (KeyValuePair<string,long> pair in filesSize)
            {
                ob.Add(pair.Key, pair.Value);
            }
            // The "set" field tells the server, as JSON, the start offset of each file in this
            // batch.
            s = String.Format(formdataTemplate, "set", ob.ToString());
            bytes = Encoding.UTF8.GetBytes(s);
            formDataStream.Write(bytes, 0, bytes.Length);

            // write out our leading boundary marker
            formDataStream.Write(boundarybytes, 0, boundarybytes.Length);
            // start writing out the file information
            //pliki nei szczególne mierznie wysyłany jest arraisko
            string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n Content-Type: application/octet-stream\r\n\r\n";



            foreach (KeyValuePair<string, long> pair in filesSize)
            {
                
                //批量写入
                s = String.Format(headerTemplate, pair.Key, pair.Key);
                bytes = System.Text.Encoding.UTF8.GetBytes(s);
                formDataStream.Write(bytes, 0, bytes.Length);

                // create our new FileStream
                FileStream fileStream = new FileStream(debugDir + "//" + pair.Key, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // seek to where we want to start transmitting from
                fileStream.Seek(pair.Value, SeekOrigin.Begin);
                // label how many bytes were read per read operation
                int bytesRead = 0;
                // create out total readable information
                int total_read = 0;
                // create our transfer buffer
                byte[] buffer = new byte[1024];
                // loop through and read until there is no more file left
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    // write the bytes read
                    formDataStream.Write(buffer, 0, bytesRead);
                    // keep track of the total read
                    total_read += bytesRead;
                    // The check runs after the write, so each file adds at most about 51 KB (50000
                    // plus one 1024-byte buffer) per request, and the rest follows on later
                    // passes.
                    if(total_read > 50000)
                        break;

                    
                }
                //批量写入

                formDataStream.Write(boundarybytes, 0, boundarybytes.Length);
                // cleanup time
                fileStream.Close();
            }
       
           

            // set the length including bytes
            httpWebRequest.ContentLength = formDataStream.Length;
            // request the stream and transmit the data setup above
            byte[] buffer_file;
            using (Stream requestStream = httpWebRequest.GetRequestStream())
            {
                // The whole body is built in memory first so that ContentLength is known before the
                // request stream is opened.
                formDataStream.Position = 0;
                Deb.print("WIELKOSC : " + formDataStream.Length);
                buffer_file = new byte[formDataStream.Length];
                formDataStream.Read(buffer_file, 0, buffer_file.Length);
                formDataStream.Close();
                requestStream.Write(buffer_file, 0, buffer_file.Length);
            }
            //获取服务器返回信息
            using (WebResponse webResponse = httpWebRequest.GetResponse())
            {
                Stream stream = webResponse.GetResponseStream();
                StreamReader reader = new StreamReader(stream);
                Deb.print(reader.ReadToEnd(), "D");
            }
            httpWebRequest = null;
            // Returns the size of the request body in bytes.
            return buffer_file.Length;
        }


    }
}

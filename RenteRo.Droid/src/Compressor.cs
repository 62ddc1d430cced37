using System;
using System.IO;
using System.Linq;
using RenteRo.Droid;
using Java.IO;
using Java.Util.Zip;
using DataLayer.Helpers;
using Xamarin.Forms;
using DataLayer.Services;
using Serilog;

[assembly: Dependency(typeof(Compressor))]
namespace RenteRo.Droid
{
    public class Compressor : ICompressor
    {
        /// <summary>  
        /// Method to compress Files  
        /// </summary>  
        /// <param name="arrFiles">String array of filenames with path to be compressed</param>  
        /// <param name="sZipToDirectory">Directory where the zip file has to be kept</param>  
        /// <param name="sZipFileName">Zipfile name given by user</param>  
        /// <returns></returns>  
        public bool ZipFile(string[] arrFiles, string sZipToDirectory, string sZipFileName)
        {
            if (Directory.Exists(sZipToDirectory))
            {
                FileStream objFileStream = null;
                ZipOutputStream objZipOutputStream = null;
                FileInputStream objFileInputStream = null;
                try
                {
                    // Reference for FileStream class  
                    objFileStream = System.IO.File.Create(Path.Combine(sZipToDirectory, sZipFileName));
                    // Reference for ZipOutPutStream Class  
                    objZipOutputStream = new ZipOutputStream(objFileStream);

                    // Define the read buffer of 1 KB  
                    byte[] readBuffer = new byte[1024];
                    int bytesRead;

                    // Loop through all the files and add them to zip entries  
                    for (int index = 0; index < arrFiles.Length; index++)
                    {
                        //Reference to Filestream class  
                        objFileInputStream = new FileInputStream(arrFiles[index]);
                        //create ZipEntry object for zipping each file as a separate entry  
                        ZipEntry objZipEntry = new ZipEntry(Path.GetFileName(arrFiles[index]));

                        // putNextEntry is used in ZipOutputStream to define entries which is equal to a file  
                        objZipOutputStream.PutNextEntry(objZipEntry);

                        //Read from source file and write to ZipOutputStream  
                        while ((bytesRead = objFileInputStream.Read(readBuffer)) > 0)
                        {
                            objZipOutputStream.Write(readBuffer, 0, bytesRead);
                        }

                        //CloseEntry is critical as it saves all the entries to the ZipOutputStream   
                        objZipOutputStream.CloseEntry();
                        objFileInputStream.Close();
                    }
                    // Closing the zip stream writes the archive's central directory. Without this,
                    // the file would not be a readable zip.
                    objZipOutputStream.Close();
                    objFileStream.Close();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    // A file that failed mid-loop leaves its streams open: they are closed here.
                    objFileInputStream?.Close();
                    objZipOutputStream?.Close();
                    objFileStream?.Close();
                    // Release the stream references  
                    objFileStream = null;
                    objZipOutputStream = null;
                }
            }
            else
            {
                return false;
            }
        }
    }
}

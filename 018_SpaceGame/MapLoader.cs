/*
 * Loads and saves map data as XML, turning files into MapContainer objects and back with one
 * XmlSerializer shared by all instances. Opening through the dialog or a path records the file
 * name, and SaveFile later writes back to that same file. Loading also moves the process's current
 * directory to the map's folder.
 */
using System;

using System.Windows.Threading;
using System.IO;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Windows;




using SWCharacter = System.Windows.Controls.Viewbox;

using ixroto;
using System.Windows.Controls;
using System.Windows.Ink;

using SpaceGame;
using LevelEditor;

namespace SpaceGame
{
   public class MapLoader
    {

       public const string _MapFormat = "map (*.xml)|*.xml";
       public string fileName;

       /// <summary>
       /// Built by the first constructor call and reused after that, with ImageParams registered as
       /// an extra known type.
       /// </summary>
       public static XmlSerializer xmlserializer;

        public MapLoader()
        {
            if (xmlserializer == null)
                xmlserializer = new XmlSerializer(typeof(MapContainer), new Type[] { typeof(ImageParams) });
        }

        public MapContainer OpenFile()
        {
            // The dialog fills fileName through the out parameter, and a null stream makes the
            // overload below return null.
            Stream s = Dialogs.OpenFile(_MapFormat,out fileName);
            return OpenFile(s);
        }

        public MapContainer OpenFile(Stream fs)
        {
            MapContainer map = null;

            if (fs != null)
            {


                string dir = Path.GetDirectoryName(fileName);
                // This changes the working directory for the whole process, so relative paths
                // resolved later point into the map's folder.
                Directory.SetCurrentDirectory(dir);
                
                try
                {
                    map =  (MapContainer)xmlserializer.Deserialize(fs);
                }
                catch (InvalidOperationException e)
                {
                    MessageBox.Show("Cant Open File: invalid file Type \n Error:"+e.Message);
                    return null;
                }
                return map;
            }
            return null;
        }

        public MapContainer OpenFile(string path)
        {
            FileStream fs= null;

            

         fs = new FileStream(path, FileMode.Open, FileAccess.Read);
         // fileName is set only after the FileStream opens, so a path that fails to open leaves
         // the previous fileName in place for SaveFile. It is kept whole, so it still resolves
         // once the working directory has moved to the map's folder.
         fileName = Path.GetFullPath(path);
            using (fs)
            {
                return OpenFile(fs);
            }
        }

        public void SaveFile(MapContainer mp)
        {

            // fileName is set only by an earlier open.
            if (fileName == null)
                throw new UEXP();

            // Serializing into memory first means the target file is overwritten only after
            // serialization succeeds.
            MemoryStream ms = new MemoryStream();

            
            xmlserializer.Serialize(ms, mp);
            
            File.WriteAllBytes(fileName, ms.ToArray());
        }
     
    }
}

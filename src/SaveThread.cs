using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace OneNightYouCrazy
{
    /// <summary>
    /// Keeps Save_Data as XML in a file on the storage device. Save and Load each run on a thread
    /// of their own and set SavingDone or LoadingDone when they finish; result is the storage
    /// selector's call, which Game1 polls.
    /// </summary>
    public class SaveThread
    {
        private const string ContainerName = "SaveGame";
        private const string FileName = "savegame.xml";

        public Game1.SaveGameData Save_Data;
        public IAsyncResult result;
        public volatile bool SavingDone = false;
        public volatile bool LoadingDone = false;

        public void Save(ContentManager content, StorageDevice device)
        {
            using (StorageContainer container = device.OpenContainer(ContainerName))
            using (Stream stream = container.OpenFile(FileName, FileMode.Create))
            {
                new XmlSerializer(typeof(Game1.SaveGameData)).Serialize(stream, Save_Data);
            }
            SavingDone = true;
        }

        /// <summary>
        /// A device with no save yet loads as a fresh profile.
        /// </summary>
        public void Load(ContentManager content, StorageDevice device)
        {
            Game1.SaveGameData data = new Game1.SaveGameData();
            using (StorageContainer container = device.OpenContainer(ContainerName))
            {
                if (container.FileExists(FileName))
                {
                    using (Stream stream = container.OpenFile(FileName, FileMode.Open))
                    {
                        data = (Game1.SaveGameData)new XmlSerializer(typeof(Game1.SaveGameData)).Deserialize(stream);
                    }
                }
            }
            Save_Data = data;
            LoadingDone = true;
        }
    }
}

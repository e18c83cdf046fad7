using System;
using System.Collections.Generic;
using System.IO;
using Shadow_Thief.Scoring;
using Microsoft.Xna.Framework;
using Shadow_Thief.LevelComponents;
using Microsoft.Xna.Framework.Storage;
using Environment = Shadow_Thief.Environment;

namespace Shadow_Thief
{
    /// <summary>
    /// Static helpers that store player progress in a storage container, one file per gamer tag,
    /// and levels as LevelDataPlus XML.
    /// </summary>
    public class SaveAndLoad
    {

        public static event EnviornmentLoadHandler NewEnvironmentLoaded;

        /// <summary>
        /// Save player data in GameOptions.storage
        /// </summary>
        /// <param name="gamerTag">Name</param>
        /// <param name="player">Player data to be serialized</param>
        /// <returns></returns>
        public static bool SavePlayerData(string gamerTag, PlayerSaveData player)
        {
            // Needs a connected storage device. Otherwise it returns false and writes nothing.
            if (GameOptions.Storage != null && GameOptions.Storage.IsConnected)
            {
                IAsyncResult result = null;

                // clear old save data
                StorageContainer container = null;

                Stream output = null;

                try
                {
                    // Save and load must open the same container name; changing it in one place
                    // leaves earlier saves unreachable.
                    result = GameOptions.Storage.BeginOpenContainer("CoS Player Save Data", null, null);


                    // Wait for the WaitHandle to become signaled.
                    result.AsyncWaitHandle.WaitOne();

                    container = GameOptions.Storage.EndOpenContainer(result);

                    result.AsyncWaitHandle.Close();

                    // The gamer tag is used unaltered as the file name.
                    string filename = gamerTag + ".xml";

                    // remove old file
                    if (container.FileExists(filename))
                        container.DeleteFile(filename);

                    output = container.CreateFile(filename);
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(PlayerSaveData));
                    serializer.Serialize(output, player);

                    // The stream is closed before the container is disposed, so the written file
                    // is complete when the container is released.
                    output.Close();
                    container.Dispose();
                    return true;
                }
                catch (Exception e)
                {
                    // Any failure is logged to the console and reported as false.
                    System.Console.WriteLine(e.Message);
                    if (output != null)
                        output.Close();
                    if (container != null && !container.IsDisposed)
                        container.Dispose();

                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Load player data from GameOptions.storage, if nothing exists it will return a default PlayerSaveData
        /// </summary>
        /// <param name="gamerTag">The name of the player whose data to load</param>
        /// <param name="player">The serialized data</param>
        /// <returns>Was there load data</returns>
        public static bool LoadSavedPlayerData(string gamerTag, out PlayerSaveData player)
        {
            // Always assigns player. A new PlayerSaveData(gamerTag) is returned when storage is
            // missing, the file is absent or reading fails. The return value says whether the data
            // came from disk.
            if (GameOptions.Storage != null && GameOptions.Storage.IsConnected)
            {
                IAsyncResult result = null;

                StorageContainer container = null;

                Stream input = null;

                try
                {
                    result = GameOptions.Storage.BeginOpenContainer("CoS Player Save Data", null, null);

                    // Wait for the WaitHandle to become signaled.
                    result.AsyncWaitHandle.WaitOne();

                    container = GameOptions.Storage.EndOpenContainer(result);

                    result.AsyncWaitHandle.Close();

                    string filename = gamerTag + ".xml";

                    // A missing file is not an error: it means the player has no save yet.
                    if (container.FileExists(filename) == false)
                    {
                        container.Dispose();
                        player = new PlayerSaveData(gamerTag);
                        return false;
                    }

                    input = container.OpenFile(filename, FileMode.Open);
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(PlayerSaveData));
                    player = (PlayerSaveData)serializer.Deserialize(input);

                    input.Close();
                    container.Dispose();
                    return true;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message);
                    if (input != null)
                        input.Close();
                    if (container != null && !container.IsDisposed)
                        container.Dispose();

                    // Data that fails to deserialize is replaced by defaults, so progress appears
                    // reset rather than raising an exception.
                    player = new PlayerSaveData(gamerTag);
                    return false;
                }
            }
            else
            {
                player = new PlayerSaveData(gamerTag);
                return false;
            }
        }

        /// <summary>
        /// Serializes Environ into a passed in Stream
        /// </summary>
        /// <param name="stream">Stream to be written to</param>
        /// <param name="environ">Source of environment data</param>
        public static void SaveLevel(Stream stream, Environment environ)
        {
            // Includes the environment's foreground images as well as its game objects.
            LevelDataPlus dataPack = BuildDataStructure(environ);

            // Write the level to the stream.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(LevelDataPlus));
            serializer.Serialize(stream, dataPack);
            // Closes the caller's stream, so it cannot be reused after saving.
            stream.Close();
        }

        /// <summary>
        /// Deserializes a level from stream into environ
        /// </summary>
        /// <param name="stream">Stream containing serialized level data</param>
        /// <param name="environ">Destination to turn the stream into a level</param>
        public static void LoadLevel(Stream stream, Environment environ)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(LevelDataPlus));
            LevelDataPlus data = (LevelDataPlus)serializer.Deserialize(stream);
            // The stream is closed before objects are built, so it is closed even if building them
            // throws.
            stream.Close();

            LoadDataIntoEnviron(data, environ);

            // Subscribers are notified only after every object has been added to the environment.
            if (NewEnvironmentLoaded != null)
            {
                NewEnvironmentLoaded(environ);
            }
        }

        /// <summary>
        /// Serializes the Environ into a string
        /// </summary>
        /// <param name="environ">The environment that is being serialized into a string</param>
        /// <returns>The serialized string</returns>
        public static string SerializeLevelToString(Environment environ)
        {
            LevelDataPlus dataPack = BuildDataStructure(environ);
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(LevelDataPlus));

            using (StringWriter swr = new StringWriter())
            {
            // Write the level to the string.
            serializer.Serialize(swr, dataPack);
            return swr.ToString();
            }
        }

        /// <summary>
        /// Serializes game objects into a string
        /// </summary>
        /// <param name="gameObjects">A collection of gameobjects that will go into the string</param>
        /// <returns>The serialized string</returns>
        public static string SerializeLevelToString(List<GameObject> gameObjects)
        {
            LevelDataPlus dataPack = BuildDataStructure(null, gameObjects);
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(LevelDataPlus));

            using (StringWriter swr = new StringWriter())
            {
                // Write the level to the string.
                serializer.Serialize(swr, dataPack);
                return swr.ToString();
            }
        }

        /// <summary>
        /// Deserializes a level from a string
        /// </summary>
        /// <param name="serializedLevel">The serialized level</param>
        /// <param name="environ">The environment that is having it's level changed</param>
        public static List<GameObject> DeserializeLevelFromString(string serializedLevel, Environment environ)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(LevelDataPlus));

            LevelDataPlus dataPack;

            using (StringReader srd = new StringReader(serializedLevel))
            {
                // Read the level from the string.
                dataPack = (LevelDataPlus)serializer.Deserialize(srd);
            }

            // Returns the created objects in the order they were saved.
            List<GameObject> objects = LoadDataIntoEnviron(dataPack, environ);

            // As in LoadLevel, subscribers are notified after every object has been added.
            if (NewEnvironmentLoaded != null)
            {
                NewEnvironmentLoaded(environ);
            }
            return objects;
        }

        /// <summary>
        /// Creates the data structure to arrange a level for serizliation from the enviornment.
        /// </summary>
        /// <param name="environ">The environment whose objects the data strcuture should represent</param>
        /// <returns>A LevelDataPlus containing all environment data.</returns>
        private static LevelDataPlus BuildDataStructure(Environment environ)
        {
            // environ must not be null. Its own object list is used, plus its foreground images.
            return BuildDataStructure(environ, environ.GameObjects);
        }

        private static LevelDataPlus BuildDataStructure(Environment environ, List<GameObject> gameObjParam)
        {
            LevelDataPlus dataPack;

            dataPack = new LevelDataPlus();

            dataPack.gameObjects = new List<GameObjectStruct>();

            List<GameObject> allGO = new List<GameObject>();

            // With an environment, game objects come first and foreground images after; load
            // recreates them in this order.
            if (environ != null)
            {
                foreach (GameObject go in environ.GameObjects)
                {
                    allGO.Add(go);
                }

                foreach (GameObject fim in environ.ForegroundImages)
                {
                    allGO.Add(fim);
                }
            }
            else
            {
                // Without an environment the list is used as given, not copied. Foreground images
                // are included only if they are in it.
                allGO = gameObjParam;
            }

            foreach (GameObject go in allGO)
            {
                GameObjectStruct gos = new GameObjectStruct();
                // Stores the short class name. Loading dispatches on this string, so renaming a
                // class stops saved levels from loading that type.
                gos.gameObjectType = go.GetType().Name;

                if (go.IsMultiPointObject == false)
                {
                    gos.multiPoint = false;
                    gos.position = go.Position;
                    

                    // Load treats a pulley speed above zero as attached, so a zero or negative
                    // speed reloads as an ordinary object and its path is dropped.
                    if (go.AttachedPulley != null)
                    {
                        gos.onPulley = go.AttachedPulley.Speed;
                        gos.points = go.AttachedPulley.getPathPoints();
                    }
                    else
                    {
                        gos.onPulley = 0;
                    }

                    if (go.GetType().Name == "TutorialText")
                    {
                        LevelComponents.TutorialText textInstance = go as LevelComponents.TutorialText;
                        // The tutorial text goes into both the name and image fields; load passes
                        // both back.
                        gos.objectName = textInstance.TutorialString;
                        gos.objectImage = textInstance.TutorialString;
                    }
                    else if (go.GetType().Name == "Collectable")
                    {
                        LevelComponents.Collectable col = (LevelComponents.Collectable)go;
                        gos.objectName = col.CollectableTypeString;
                        gos.objectImage = col.CollectableTypeString;
                    }

                    // This is a separate if rather than an else-if, but the type names cannot
                    // match more than one branch.
                    if (go.GetType().Name == "ForegroundImage")
                    {
                        LevelComponents.ForegroundImage fimInstance = go as LevelComponents.ForegroundImage;
                        gos.objectImage = fimInstance.imageName;
                    }
                }
                else
                {
                    // Multi-point objects save only their points. Position is not stored and comes
                    // back from the points on load.
                    gos.multiPoint = true;
                    gos.onPulley = 0;
                    gos.points = new List<Vector2>();
                    //deep copy for safety (problem writing to file when copying reference)
                    foreach (Vector2 point in go.getPathPoints())
                    {
                        gos.points.Add(point);
                    }
                }

                dataPack.gameObjects.Add(gos);

            }

            return dataPack;
        }

        /// <summary>
        /// Converts the data structure (LevelDataPlus) into ingame objects.
        /// </summary>
        /// <param name="data">The data structure (LevelDataPlus) representing the data of a level</param>
        /// <param name="environ">The environment to construct the ingame objects in.</param>
        /// <returns>A List[GameObject] containing all the objects in the environemnt.</returns>
        private static List<GameObject> LoadDataIntoEnviron(LevelDataPlus data, Environment environ)
        {
            List<GameObject> allObjects = new List<GameObject>();

            foreach (GameObjectStruct go in data.gameObjects)
            {
                if (go.multiPoint == false)
                {
                    if (go.gameObjectType == "TutorialText")
                    {
                        allObjects.Add(environ.AddObjectLE(go.gameObjectType, go.position, go.objectName, go.objectImage));
                    }
                    else if (go.gameObjectType == "Collectable")
                    {
                        allObjects.Add(environ.AddObjectLE(go.gameObjectType, go.position, go.objectName, go.objectImage));
                    }
                    else if (go.gameObjectType == "ForegroundImage")
                    {
                        // Foreground images have no name, so null is passed and only the image
                        // name is restored.
                        allObjects.Add(environ.AddObjectLE(go.gameObjectType, go.position, null, go.objectImage));
                    }
                    else if (go.onPulley > 0)
                    {
                        allObjects.Add(environ.AddObjectLE(go.gameObjectType, go.position, go.onPulley, go.points));
                    }
                    else
                    {
                        allObjects.Add(environ.AddObjectLE(go.gameObjectType, go.position));
                    }
                }
                else
                {
                    allObjects.Add(environ.AddObjectLE(go.gameObjectType, go.points));
                }
            }

            return allObjects;
        }

        /// <summary>
        /// A struct representing all gameObjects
        /// </summary>
        public struct GameObjectStruct
        {
            public string gameObjectType;

            public bool multiPoint;

            public float onPulley;

            public Vector2 position;
            public List<Vector2> points;
            public string objectName;
            public string objectImage;
        }

        /// <summary>
        /// Used to help serialize to XML.
        /// </summary>
        public struct LevelDataPlus
        {
            public List<GameObjectStruct> gameObjects;
        }
    }
}

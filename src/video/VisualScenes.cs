/*
 * Keeps an ordered list of scene descriptions and hands out scene file paths. Load rebuilds the
 * list: it writes the full-screen scene XML under the application's scenes directory if it is
 * missing, then adds one enabled 800×600 entry pointing at "Full Screen.xml" in the given
 * directory. Next cycles through enabled scenes using _sceneIndex, and Default looks for the
 * enabled full-screen file. Display fills a WinForms ListView with one icon item per scene.
 * Refresh repeats the last Load, and Save does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using com.torrino.dlp;
using System.Windows.Forms;
using com.torrino.common;

namespace com.torrino.video
{
    public class VisualScenes
    {
        #region Variables ...

        /// <summary>
        /// Replaced by a new list on each Load, so a list taken earlier through Scenes keeps the
        /// old entries.
        /// </summary>
        private List<VisualScenePropeties> _sceneCollection;
        /// <summary>
        /// Index of the scene last returned by Next; Load does not reset it.
        /// </summary>
        private int _sceneIndex;
        /// <summary>
        /// This and _scenePath are kept by Load so that Refresh can repeat it.
        /// </summary>
        private int _channel;
        private string _scenePath = "";

        #endregion

        public VisualScenes()
        {
            _sceneCollection = new List<VisualScenePropeties>();
        }

        #region IEnumerator Code ...

        /// <summary>
        /// Enumerates the live list, so adding a scene during enumeration makes the enumerator
        /// throw.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _sceneCollection.GetEnumerator();
        }

        #endregion

        public void Add(VisualScenePropeties item)
        {
            _sceneCollection.Add(item);
        }

        public int Count
        {
            get { return _sceneCollection.Count; }
        }

        /// <summary>
        /// Returns the internal list itself, so changes made through it affect Next, Default and
        /// Display.
        /// </summary>
        public List<VisualScenePropeties> Scenes
        {
            get
            {
                return _sceneCollection;
            }
        }

        /// <summary>
        /// Writes the default scene only when the file is absent and never overwrites it. The file
        /// holds a visuals section and a video section, each with one video control covering
        /// 800×600. Unlike Load it catches nothing, so a missing scenes directory makes the
        /// StreamWriter throw to the caller.
        /// </summary>
        public void MakeDefault()
        {
            if (!File.Exists(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_SCENES + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.FILE_SCENE_FULL_SCREEN))
            {
                using (StreamWriter sw = new StreamWriter(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_SCENES + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.FILE_SCENE_FULL_SCREEN))
                {
                    sw.WriteLine("<?xml version=\"1.0\"?>");
                    sw.WriteLine("<Scene>");
					sw.WriteLine("\t<visuals Name=\"Default\" Description=\"Full Screen\" Enabled=\"True\" Duration=\"0\" Width=\"800\" Height=\"600\">");
                    sw.WriteLine("\t\t<visual ControlType=\"video\" ControlName=\"video1\" ControlDescription=\"video1\" LocationX=\"0\" LocationY=\"0\" LocationZ=\"0\" SizeX=\"800\" SizeY=\"600\" BackImage=\"\" RSSURL=\"\" RSSName=\"\" RSSSpeed=\"5\" TypeX=\"video\" Text=\"\" Justify=\"Centre\" Channel=\"0\" Device=\"\" Mute=\"False\" Video=\"\" URL=\"\" Forecolour=\"A=255,R=0,G=0,B=0\" Backcolour=\"A=255,R=0,G=0,B=0\" Font=\"N=Microsoft Sans Serif,S=8.25,B=False\" Motion=\"None\" RotationCentre=\"X=0,Y=0\" RotationAngle=\"0\" Transparent=\"False\" Pitch=\"0.0\" Yaw=\"0.0\" Roll=\"0.0\" MeshFile=\"\" SourceSizeX=\"0\" SourceSizeY=\"0\" AutoResizeFont=\"True\" />");
					sw.WriteLine("\t</visuals>");
					sw.WriteLine("\t<video Name=\"Default\" Description=\"Full Screen\" Enabled=\"True\" Duration=\"0\" Width=\"800\" Height=\"600\">");
					sw.WriteLine("\t\t<visual ControlType=\"video\" ControlName=\"video1\" ControlDescription=\"video1\" LocationX=\"0\" LocationY=\"0\" LocationZ=\"0\" SizeX=\"800\" SizeY=\"600\" BackImage=\"\" RSSURL=\"\" RSSName=\"\" RSSSpeed=\"5\" TypeX=\"video\" Text=\"\" Justify=\"Centre\" Channel=\"0\" Device=\"\" Mute=\"False\" Video=\"\" URL=\"\" Forecolour=\"A=255,R=0,G=0,B=0\" Backcolour=\"A=255,R=0,G=0,B=0\" Font=\"N=Microsoft Sans Serif,S=8.25,B=False\" Motion=\"None\" RotationCentre=\"X=0,Y=0\" RotationAngle=\"0\" Transparent=\"False\" Pitch=\"0.0\" Yaw=\"0.0\" Roll=\"0.0\" MeshFile=\"\" SourceSizeX=\"0\" SourceSizeY=\"0\" AutoResizeFont=\"True\" />");
					sw.WriteLine("\t</video>");
					sw.WriteLine("</Scene>");
                }
            }
        }

        /// <summary>
        /// Empties the list and then adds exactly one default entry; no file in sceneDirectory is
        /// read. Errors are logged rather than thrown, and an error while writing leaves the list
        /// empty.
        /// </summary>
        public void Load(int channelIndex, string sceneDirectory)
        {
            try
            {
                _channel = channelIndex;
                _scenePath = sceneDirectory;

                _sceneCollection = new List<VisualScenePropeties>();

                // Make sure Default scene exists ...
                if (!File.Exists(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_SCENES + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.FILE_SCENE_FULL_SCREEN))
                {
                    StreamWriter sw = new StreamWriter(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_SCENES + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.FILE_SCENE_FULL_SCREEN);
                    sw.WriteLine("<?xml version=\"1.0\"?>");
                    sw.WriteLine("<Scene>");
					sw.WriteLine("\t<visuals Name=\"Default\" Description=\"Full Screen\" Enabled=\"True\" Duration=\"0\" Width=\"800\" Height=\"600\">");
                    sw.WriteLine("\t\t<visual ControlType=\"video\" ControlName=\"video1\" ControlDescription=\"video1\" LocationX=\"0\" LocationY=\"0\" LocationZ=\"0\" SizeX=\"800\" SizeY=\"600\" BackImage=\"\" RSSURL=\"\" RSSName=\"\" RSSSpeed=\"5\" TypeX=\"video\" Text=\"\" Justify=\"Centre\" Channel=\"0\" Device=\"\" Mute=\"False\" Video=\"\" URL=\"\" Forecolour=\"A=255,R=0,G=0,B=0\" Backcolour=\"A=255,R=0,G=0,B=0\" Font=\"N=Microsoft Sans Serif,S=8.25,B=False\" Motion=\"None\" RotationCentre=\"X=0,Y=0\" RotationAngle=\"0\" Transparent=\"False\" Pitch=\"0.0\" Yaw=\"0.0\" Roll=\"0.0\" MeshFile=\"\" SourceSizeX=\"0\" SourceSizeY=\"0\" AutoResizeFont=\"True\" />");
					sw.WriteLine("\t</visuals>");
					sw.WriteLine("\t<video Name=\"Default\" Description=\"Full Screen\" Enabled=\"True\" Duration=\"0\" Width=\"800\" Height=\"600\">");
					sw.WriteLine("\t\t<visual ControlType=\"video\" ControlName=\"video1\" ControlDescription=\"video1\" LocationX=\"0\" LocationY=\"0\" LocationZ=\"0\" SizeX=\"800\" SizeY=\"600\" BackImage=\"\" RSSURL=\"\" RSSName=\"\" RSSSpeed=\"5\" TypeX=\"video\" Text=\"\" Justify=\"Centre\" Channel=\"0\" Device=\"\" Mute=\"False\" Video=\"\" URL=\"\" Forecolour=\"A=255,R=0,G=0,B=0\" Backcolour=\"A=255,R=0,G=0,B=0\" Font=\"N=Microsoft Sans Serif,S=8.25,B=False\" Motion=\"None\" RotationCentre=\"X=0,Y=0\" RotationAngle=\"0\" Transparent=\"False\" Pitch=\"0.0\" Yaw=\"0.0\" Roll=\"0.0\" MeshFile=\"\" SourceSizeX=\"0\" SourceSizeY=\"0\" AutoResizeFont=\"True\" />");
					sw.WriteLine("\t</video>");
					sw.WriteLine("</Scene>");
					sw.Close();
                }

                VisualScenePropeties item = new VisualScenePropeties();
                // The path is built from sceneDirectory, not from the application path checked
                // above; Default returns it only if a file exists there and its name equals
                // GLOBAL.FILE_SCENE_FULL_SCREEN.
                item.Filename = sceneDirectory + "\\Full Screen.xml";
                item.Name = "Default";
                item.Description = "Full Screen";
                item.Enabled = true;
                item.Duration = 0;
                item.Size = new System.Drawing.Size(800,600);
                Add(item);
            }

            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        public void Save(int channelIndex)
        {
        }

        /// <summary>
        /// Returns the path of the first enabled scene whose file name is exactly "Full Screen.xml"
        /// and which exists on disk, searching the whole list whatever the current index. It
        /// returns an empty string when none qualifies.
        /// </summary>
        public string Default()
        {
            try
            {
                for (int i = 0; i < _sceneCollection.Count; i++)
                {
                    VisualScenePropeties scene = _sceneCollection[i];
                    if (scene.Enabled)
                    {
						// Only the last path segment is compared, and the comparison is
						// case-sensitive.
						if ((Path.GetFileName(scene.Filename) == GLOBAL.FILE_SCENE_FULL_SCREEN) && (File.Exists(scene.Filename))) {
							return scene.Filename;
						}
                    }
                }

                return string.Empty;
            }

            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                return "";
            }
        }

        /// <summary>
        /// Advances the index, returns the first enabled scene at or after it and wraps to the
        /// first enabled scene. With no enabled scene it returns scene 0, and on an empty list the
        /// indexing throws and an empty string is returned. Trace with three enabled scenes on a
        /// new object: calls return scene 1, then 2; then the index is 3, not above Count 3, the
        /// first search finds nothing and the wrap returns scene 0.
        /// </summary>
        public string Next()
        {
            try
            {
                _sceneIndex++;

                string scenePath = "";

                // Rewind to the start of the list ...
                if (_sceneIndex > (_sceneCollection.Count))
                {
                    _sceneIndex = 0;
                }

                // Search for any more enabled items
                for (int i = _sceneIndex; i < _sceneCollection.Count; i++)
                {
                    VisualScenePropeties scene = _sceneCollection[i];
                    if (scene.Enabled)
                    {
                        // _sceneIndex is moved to i, so the next call restarts just past the
                        // scene returned.
                        _sceneIndex = i;
                        return scene.Filename;
                    }
                }

                // No items left, reset index and find the first enabled item  ...
                _sceneIndex = 0;

                if (scenePath == "")
                {
                    for (int i = _sceneIndex; i < _sceneCollection.Count; i++)
                    {
                        VisualScenePropeties scene = _sceneCollection[i];
                        if (scene.Enabled)
                        {
                            _sceneIndex = i;
                            return scene.Filename;
                        }
                    }
                }

                // There are no enabled items, just return the first
                _sceneIndex = 0;
                VisualScenePropeties item = _sceneCollection[_sceneIndex];
                return item.Filename;
            }

            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                return "";
            }
        }

        /// <summary>
        /// Rebuilds the view in large-icon mode with one item per scene in list order. Each item's
        /// text is the base file name, and its sub-items hold the list index, the display name, "*"
        /// when the base name equals defaultName after ToLower, and the full path. The INDEX and
        /// FILENAME columns have zero width.
        /// </summary>
        public void Display(ListView displayList, string defaultName)
        {
            try
            {
                displayList.View = View.LargeIcon;
                displayList.Items.Clear();
                displayList.Columns.Clear();
                displayList.FullRowSelect = false;
                displayList.Columns.Add("ICON"        ,"",60);
                displayList.Columns.Add("INDEX"       ,"",0);
                displayList.Columns.Add("DEFAULT_NAME","",250);
                displayList.Columns.Add("INUSE"       ,"",50);
                displayList.Columns.Add("FILENAME"    ,"",0);

                // Each image is added with its file path as key, and items pick it by ImageKey.
                ImageList imageList = new ImageList();
                imageList.ImageSize = new System.Drawing.Size(GLOBAL.THUMBNAIL_WIDTH, GLOBAL.THUMBNAIL_HEIGHT);

                bool loadingAdded = false;

                displayList.LargeImageList = imageList;

                for (int i = 0; i < _sceneCollection.Count; i++)
                {
                    VisualScenePropeties item = _sceneCollection[i];

                    string fileName = Path.GetFileNameWithoutExtension(item.Filename);

                    ListViewItem scene = displayList.Items.Add(fileName);
                    scene.SubItems.Add(i.ToString());

                    // Scene Name ...
                    if (item.Name != "")
                    {
                        scene.SubItems.Add(item.Name);
                    }
                    else
                    {
                        string s = Path.GetFileName(item.Filename);

						if (s != null) 
						{
							// Without a Name, the last four characters are cut off, so "Full
							// Screen.xml" shows as "Full Screen".
							scene.SubItems.Add(s.Substring(0, s.Length - 4));
						}
                    }

                    // The thumbnail is the scene's base name plus .bmp in the application scenes
                    // directory, whichever directory the scene file is in.
                    string thumbFile = DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_SCENES + GLOBAL.DIRECTORY_SEPERATOR + Path.GetFileNameWithoutExtension(item.Filename) + ".bmp";

                    if (File.Exists(thumbFile))
                    {
                        imageList.Images.Add(thumbFile, System.Drawing.Image.FromFile(thumbFile));
                        scene.ImageKey = thumbFile;
                    }
                    else
                    {
                        string loadingFile = DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_IMAGES + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.FILE_LOADING_VIDEO;

                        // The loading image is loaded once per call and shared by every scene
                        // without a thumbnail.
                        if (!loadingAdded)
                        {
                            System.Drawing.Image img = System.Drawing.Image.FromFile(loadingFile);
                            imageList.Images.Add(loadingFile, img);
                            loadingAdded = true;
                        }

                         scene.ImageKey = loadingFile;
                    }

                    // defaultName must not be null, or ToLower throws and the catch leaves the
                    // list partly filled.
                    if ((fileName != null) && (fileName.ToLower() == defaultName.ToLower()))
                    {
                        scene.SubItems.Add("*");
                    }
                    else
                    {
                        scene.SubItems.Add("");
                    }
                    scene.SubItems.Add(item.Filename);
                }

                displayList.Refresh();
            }

            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message,LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Before any Load this passes channel 0 and an empty directory, so the default entry's
        /// path starts with a backslash.
        /// </summary>
        public void Refresh()
        {
            Load(_channel, _scenePath);
        }
    }
}

/*
 * Loads road edges and building outlines from GML XML files in a folder and projects each
 * coordinate pair to planar X/Y through ll4. It draws them in pictureBox1 and exports the
 * buildings visible on screen as fixed-width CSV rows with a snapshot image. Roads must be loaded
 * first: CreateLoad or xml10mmRead grows the bounding box rDdata, shifts every point so its min
 * corner is the origin, and sets baseScale, PFTargetCenter and Flag.map_ready; xml10mmBuildSet
 * then subtracts the same corner from the building points. Painting rebuilds matrixPb from the fit
 * scale, zoom, pan and a Y flip, and leaves InvPaintMat and current_bairitu_rev behind for the
 * save handlers, GetZoomRate and the size label. The last folder loaded through mapLoadFromFolder
 * is kept in a text file beside the executable and offered for quick loading at the next start.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;

namespace MapBuildExporter
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// map_ready is set when road loading finds a road, and is required before building loading
        /// and export. build_ready is set when outlines exist.
        /// </summary>
        public class StateFlags
        {
            public bool map_ready;     //地図データ準備完了
            public bool gps_ready;                     // GPSデータ準備完了
            public bool build_ready;     //建物データ準備完了
            public bool animation;     // コマ送りフラグ on=animation
            public bool video_file;    // ビデオファイルのフレーム描画
            public bool video_play;    //ビデオ自動送りフラグ on=animation
            /// <summary>
            /// Raised by Form1_PreviewKeyDown when a key changes zoom or pan, and cleared again by
            /// the same handler or by OnMapMoving once the repaint is queued.
            /// </summary>
            public bool map_moved;     // 地図移動
            public bool car_pinned;    // 車固定
            public bool car_center;    // 車を画面中心に
            public bool near_car_markup;   //車と近いトレース表示
            public bool baseColored;    // 地図背景表示
        }

        Graphics gr;
        /// <summary>
        /// The widths of these three pens are fixed in the constructor from current_bairitu_rev,
        /// which is still 1 there. They are world-unit widths, so their on-screen thickness grows
        /// as the view zooms in.
        /// </summary>
        Pen tmpRoadPen;
        Pen tmpBuildPen;
        Pen tmpElementPen;
        /// <summary>
        /// pen0 to pen6 form a ladder of road widths, from 1 to 30 base units with darker grey as
        /// they widen; RoadPen picks one by width class.
        /// </summary>
        Pen pen0;
        Pen pen1;
        Pen pen2;
        Pen pen3;
        Pen pen4;
        Pen pen5;
        Pen pen6;
        /// <summary>
        /// Painting rescales only penR and penB to the current zoom; the other pens keep their
        /// construction widths.
        /// </summary>
        Pen penR;
        Pen penY;
        Pen penB;
        Pen penView;
        Brush brushSight;
        Brush BrushCar;
        /// <summary>
        /// Fallback fill for outlines whose BuildingType() is not 1 to 4.
        /// </summary>
        Brush brushBuild;
        Brush brushEleme;
        /// <summary>
        /// The four fills for BuildingType() 1 to 4 all use alpha 100, so roads and overlapping
        /// outlines stay visible under them.
        /// </summary>
        Brush BrushBuildFutsu;
        Brush BrushBuildKenrou;
        Brush BrushBuildFutsuMuheki;
        Brush BrushBuildKenrouMuheki;
        /// <summary>
        /// Outline pens matching the four fill brushes, chosen by the same BuildingType() switch in
        /// Painting.
        /// </summary>
        Pen PenBuildFutsu;
        Pen PenBuildKenrou;
        Pen PenBuildFutsuMuheki;
        Pen PenBuildKenrouMuheki;
        /// <summary>
        /// One projected polyline per road section, index-aligned with network.Link.Kukans and
        /// shifted so rDdata's min corner is (0,0); Painting and IsAllOut read it by that index.
        /// </summary>
        PointF[][] pSegs;
        /// <summary>
        /// One projected outline per building, index-aligned with buildingOrg.tatemono.rinkakus. It
        /// stays null until the first xml10mmBuildSet, which Painting and the CSV writers check
        /// before use.
        /// </summary>
        PointF[][] pBuilds;
        float diffx;
        float diffy;

        public Form1()
        {
            InitializeComponent();

            // Wheel events reach the form rather than the picture box, so they are forwarded to
            // pictureBoxMouseWheel, which acts only while the pointer is over pictureBox1.
            this.MouseWheel += new MouseEventHandler(Form1_MouseWheel);    // マウスホイールのイベントを横取りする

            // Building loading stays off until a road load has produced the origin in rDdata that
            // the buildings are shifted by.
            建物読込基盤地図情報ToolStripMenuItem.Enabled = false;

            // Double buffering with all painting in WM_PAINT avoids flicker when the map is
            // invalidated on every drag step.
            this.SetStyle(ControlStyles.ResizeRedraw, true);    //の再描画を実行するように設定します。 
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            pDataOffset.X = 10;
            pDataOffset.Y = -30;
            // rDdata starts with zero size and its corner at int.MaxValue, so the first projected
            // road point always becomes the min corner in CreateLoad.
            rDdata.Width = 0;
            rDdata.Height = 0;
            rDdata.X = int.MaxValue;
            rDdata.Y = int.MaxValue;

            gr = pictureBox1.CreateGraphics();
            // 線の太さを求める　地図の縮尺を変えても見た目の太さを統一　地図拡大で1になる　縮小で大きな値になる

            tmpRoadPen = new Pen(Color.FromArgb(255, 90, 90, 90), 1.0f * current_bairitu_rev);
            tmpBuildPen = new Pen(Color.FromArgb(255, 250, 150, 130), 1.0f * current_bairitu_rev);
            tmpElementPen = new Pen(Color.FromArgb(200, 200, 50, 180), 0.7f * current_bairitu_rev);

            brushBuild = new SolidBrush(Color.FromArgb(100, 255, 210, 190));
            brushEleme = new SolidBrush(Color.FromArgb(150, 180, 50, 160));

            pen0 = new Pen(Color.FromArgb(255, 220, 220, 220), 1.0f * current_bairitu_rev);
            pen1 = new Pen(Color.FromArgb(255, 210, 210, 210), 5.0f * current_bairitu_rev);
            pen2 = new Pen(Color.FromArgb(255, 200, 200, 200), 10.0f * current_bairitu_rev);
            pen3 = new Pen(Color.FromArgb(255, 190, 190, 190), 15.0f * current_bairitu_rev);
            pen4 = new Pen(Color.FromArgb(255, 180, 180, 180), 20.0f * current_bairitu_rev);
            pen5 = new Pen(Color.FromArgb(255, 170, 170, 170), 25.0f * current_bairitu_rev);
            pen6 = new Pen(Color.FromArgb(255, 160, 160, 160), 30.0f * current_bairitu_rev);
            // 基本地図
            // 視点等
            penR = new Pen(Color.FromArgb(255, 250, 0, 0), 4.0f * current_bairitu_rev);
            penY = new Pen(Color.FromArgb(20, 140, 100, 120), 1.0f * current_bairitu_rev);
            penView = new Pen(Color.FromArgb(160, 220, 00), 4.0f * current_bairitu_rev);
            penB = new Pen(Color.FromArgb(150, 0, 0), 10.0f * current_bairitu_rev);
            brushSight = new SolidBrush(Color.FromArgb(150, 230, 200, 10));
            BrushCar = new SolidBrush(Color.FromArgb(180, 255, 255, 255));

            BrushBuildFutsu = new SolidBrush(Color.FromArgb(100, 184, 51, 0));
            BrushBuildKenrou = new SolidBrush(Color.FromArgb(100, 0, 0, 204));
            BrushBuildFutsuMuheki = new SolidBrush(Color.FromArgb(100, 51, 204, 51));
            BrushBuildKenrouMuheki = new SolidBrush(Color.FromArgb(100, 51, 153, 255));
            // それぞれの属性に合わせた線色
            PenBuildFutsu = new Pen(Color.FromArgb(184, 51, 0), 1.0f * current_bairitu_rev);
            PenBuildKenrou = new Pen(Color.FromArgb(0, 0, 204), 1.0f * current_bairitu_rev);
            PenBuildFutsuMuheki = new Pen(Color.FromArgb(150,51, 204, 51), 1.0f * current_bairitu_rev);
            PenBuildKenrouMuheki = new Pen(Color.FromArgb(51, 153, 255), 1.0f * current_bairitu_rev);


            // The file's first line is the folder saved by saveMapDataFolderPath, read with the
            // same Shift_JIS encoding. The quick-load menu item and button are enabled only if
            // that folder still exists. An empty file makes ReadLine return null, and
            // Directory.Exists(null) is false, so both stay disabled.
            if (File.Exists(defaultDataFolderFilePath))
            {
                using (var sr = new System.IO.StreamReader(defaultDataFolderFilePath, System.Text.Encoding.GetEncoding("Shift_JIS")))
                {
                    prevDataFolderPath = sr.ReadLine();
                    sr.Close();
                }

                if (Directory.Exists(prevDataFolderPath))
                {
                    前回開いた地図を使うToolStripMenuItem.Enabled = true;
                    this.button_easyLoad.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so defaultDataFolderFilePath is
        /// already set when the constructor reads it.
        /// </summary>
        private string appFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        private string defaultDataFolderFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\defaultDataFolderPath.txt";
        private string prevDataFolderPath = "";

        /// <summary>
        /// On success road and folder loading are locked and folder export is offered.
        /// CreateBuilding reports success whenever a folder was chosen, even if it held no
        /// outlines.
        /// </summary>
        private void 建物読込基盤地図情報ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CreateBuilding(sender, e))
            {
                地図読込基盤地図情報ToolStripMenuItem.Enabled = false;
                空間情報フォルダToolStripMenuItem.Enabled = false;
                DirData2pixmSaveButton.Enabled = true;
            }
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Backing state for Save_picture_Size_Limit: the flag picks between the stored limit and
        /// the 1000000 ceiling.
        /// </summary>
        private bool savePictureSizeLimitFlag = true;
        private int base_save_picture_size_Limit = 5000;
        private int save_picture_Size_Limit = 5000;

        /// <summary>
        /// The getter returns the stored limit while the flag is set and 1000000 otherwise. The
        /// setter ignores values below 1 or above 1000000, so setting 0 or 2000000 leaves the limit
        /// unchanged, while 3000 is stored.
        /// </summary>
        private int Save_picture_Size_Limit
        {
            get
            {
                if (savePictureSizeLimitFlag)
                {
                    return save_picture_Size_Limit;
                }
                else
                {
                    return 1000000;
                }
            }
            set
            {
                if (value <= 0)
                    return;
                if (value > 1000000)
                    return;
                else
                {
                    save_picture_Size_Limit = value;
                }
            }
        }

        /// <summary>
        /// Folder scan of the same shape as CreateBuilding(string), but over FG-GML-*-BldL*-*.xml
        /// files and without reading a type element. It needs Flag.map_ready and returns false if
        /// the dialog is cancelled.
        /// </summary>
        bool CreateBuildingL(object sender, EventArgs e)
        {
            if (!Flag.map_ready)
            {
                MessageBox.Show("地図データを読み込んでください");
                return false;
            }
            folderBrowserDialog1.Description = "建物ファイルのあるフォルダを指定してください";

            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;
                System.Windows.Forms.Application.DoEvents();

                string Filepath = folderBrowserDialog1.SelectedPath;
                string FileKey = "FG-GML-*-BldL*-*.xml";
                var FileNames = System.IO.Directory.GetFiles(
                                    Filepath,
                                    FileKey,
                                    System.IO.SearchOption.TopDirectoryOnly);
                foreach (var strFileName in FileNames)
                {
                    if (System.IO.File.Exists(strFileName) == false) continue;
                    if (System.IO.Path.GetExtension(strFileName) != ".xml") continue;
                    if (System.IO.Path.GetFileName(strFileName).Length < 30) continue;
                    using (var fsr = new System.IO.FileStream(strFileName, System.IO.FileMode.Open,
                                System.IO.FileAccess.Read))
                    {
                        var myXmlReaderSettings = new System.Xml.XmlReaderSettings();
                        myXmlReaderSettings.IgnoreWhitespace = true;
                        myXmlReaderSettings.IgnoreComments = true;
                        myXmlReaderSettings.ProhibitDtd = false;
                        myXmlReaderSettings.XmlResolver = null;
                        myXmlReaderSettings.ValidationType = System.Xml.ValidationType.Schema;

                        fsr.Position = 0;
                        char[] spl = (" ,:\t\n　").ToCharArray();

                        using (var reader = XmlReader.Create(fsr, myXmlReaderSettings))
                        {
                            int tatemonokazu = 0;
                            while (reader.Read())
                            {
                                reader.ReadToFollowing("BldL"); //ここで次のBldLへ

                                if (reader.GetAttribute("gml:id") != null)
                                {
                                    tatemonokazu++;
                                    Build.Rinkaku tmpLink = new Build.Rinkaku(reader.GetAttribute("gml:id"));
                                    reader.ReadToFollowing("BldL");
                                    if (reader.GetAttribute("gml:id") != null)
                                    {
                                        reader.ReadToFollowing("gml:posList");
                                        string str0 = reader.ReadString();
                                        string[] strHairetu = str0.Split(spl, StringSplitOptions.RemoveEmptyEntries);

                                        double tmpD = 0;
                                        for (int i = 0; i < (strHairetu.Length / 2); i++)
                                        {
                                            Build.latlon tmpLatlon = new Build.latlon();
                                            if (Double.TryParse(strHairetu[i * 2 + 0], out tmpD))
                                            {
                                                tmpLatlon.lat = tmpD * 3600;
                                            }
                                            if (Double.TryParse(strHairetu[i * 2 + 1], out tmpD))
                                            {
                                                tmpLatlon.lon = tmpD * 3600;
                                            }
                                            tmpLink.controlPoint.Add(tmpLatlon);
                                        }
                                        tmpLink.idnum = buildingOrg.tatemono.rinkakus.Count;
                                        buildingOrg.tatemono.rinkakus.Add(tmpLink);
                                    }
                                }
                            }
                        }
                    }
                    System.Windows.Forms.Application.DoEvents();
                }

                xml10mmBuildSet();

                if (buildingOrg.tatemono.rinkakus.Count > 0)
                {
                    建物読込基盤地図情報ToolStripMenuItem.Enabled = false;
                    Flag.build_ready = true;
                }

                this.Cursor = Cursors.Default;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads every building file in the folder, appends one Rinkaku per BldA element to
        /// buildingOrg, and then reprojects all outlines. The road origin in rDdata must already
        /// exist, because xml10mmBuildSet subtracts it from every point.
        /// </summary>
        private bool CreateBuilding(string dataFolderPath)
        {
            this.Cursor = Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();

            string Filepath = dataFolderPath;
            // Directory.GetFiles pattern; only the top folder is searched.
            string FileKey = "FG-GML-*-BldA*-*.xml";
            var FileNames = System.IO.Directory.GetFiles(
                                Filepath,
                                FileKey,
                                System.IO.SearchOption.TopDirectoryOnly);
            foreach (var strFileName in FileNames)
            {
                // A three-letter extension in a search pattern also matches longer extensions such
                // as .xmlx, so the exact extension is checked again. Names shorter than 30
                // characters are skipped.
                if (System.IO.File.Exists(strFileName) == false) continue;
                if (System.IO.Path.GetExtension(strFileName) != ".xml") continue;
                if (System.IO.Path.GetFileName(strFileName).Length < 30) continue;
                using (var fsr = new System.IO.FileStream(strFileName, System.IO.FileMode.Open,
                           System.IO.FileAccess.Read))
                {
                    // DTDs are allowed, but with a null XmlResolver no external DTD or entity is
                    // fetched while reading.
                    var myXmlReaderSettings = new System.Xml.XmlReaderSettings();
                    myXmlReaderSettings.IgnoreWhitespace = true;
                    myXmlReaderSettings.IgnoreComments = true;
                    myXmlReaderSettings.ProhibitDtd = false;
                    myXmlReaderSettings.XmlResolver = null;
                    myXmlReaderSettings.ValidationType = System.Xml.ValidationType.Schema;

                    fsr.Position = 0;
                    // Separators for the posList text: space, comma, colon, tab, newline and the
                    // full-width space.
                    char[] spl = (" ,:\t\n　").ToCharArray();

                    using (var reader = XmlReader.Create(fsr, myXmlReaderSettings))
                    {
                        // Each pass jumps to the next BldA. At end of input ReadToFollowing leaves
                        // the reader at EOF, GetAttribute returns null, and the next Read ends the
                        // loop.
                        while (reader.Read())
                        {
                            reader.ReadToFollowing("BldA"); //ここで次のBldAへ
                            if (reader.GetAttribute("gml:id") != null)
                            {
                                Build.Rinkaku tmpLink = new Build.Rinkaku(reader.GetAttribute("gml:id"));
                                // The first posList after the BldA start holds its outline as
                                // alternating lat and lon values.
                                reader.ReadToFollowing("gml:posList");
                                string str0 = reader.ReadString();
                                string[] strHairetu = str0.Split(spl, StringSplitOptions.RemoveEmptyEntries);

                                double tmpD = 0;
                                // Values are taken in pairs, so an odd trailing token is dropped.
                                // Each value is multiplied by 3600, for example 35.5 becomes
                                // 127800. A token that fails to parse leaves that component as the
                                // new latlon holds it.
                                for (int i = 0; i < (strHairetu.Length / 2); i++)
                                {
                                    Build.latlon tmpLatlon = new Build.latlon();
                                    if (Double.TryParse(strHairetu[i * 2 + 0], out tmpD))
                                    {
                                        tmpLatlon.lat = tmpD * 3600;
                                    }
                                    if (Double.TryParse(strHairetu[i * 2 + 1], out tmpD))
                                    {
                                        tmpLatlon.lon = tmpD * 3600;
                                    }
                                    tmpLink.controlPoint.Add(tmpLatlon);
                                }

                                // The first type element after the coordinates is handed to
                                // zokusei_set. Painting and the 2px CSV read the result back
                                // through BuildingType().
                                reader.ReadToFollowing("type");
                                string zokusei = reader.ReadString();
                                tmpLink.zokusei_set(zokusei);


                                // idnum is the count before Add, so it equals the outline's
                                // position in the list and matches its pBuilds index.
                                tmpLink.idnum = buildingOrg.tatemono.rinkakus.Count;
                                buildingOrg.tatemono.rinkakus.Add(tmpLink);

                            }
                        }
                    }
                }
                // Lets the window repaint between files while the wait cursor is shown.
                System.Windows.Forms.Application.DoEvents();
            }

            // Rebuilds pBuilds from the whole list, so outlines loaded earlier are projected again
            // along with the new ones.
            xml10mmBuildSet();

            // xml10mmBuildSet re-enables the building menu; it is turned off again here only when
            // at least one outline exists.
            if (buildingOrg.tatemono.rinkakus.Count > 0)
            {
                建物読込基盤地図情報ToolStripMenuItem.Enabled = false;
                Flag.build_ready = true;
            }

            this.Cursor = Cursors.Default;

            // Returns true even when the folder held no building files; callers check the outline
            // count through Flag.build_ready, not this result.
            return true;
        }

        /// <summary>
        /// Dialog front end for CreateBuilding(string). It refuses to run before roads are loaded
        /// and returns false on cancel.
        /// </summary>
        bool CreateBuilding(object sender, EventArgs e)
        {
            if (!Flag.map_ready)
            {
                MessageBox.Show("地図データを読み込んでください");
                return false;
            }
            folderBrowserDialog1.Description = "建物ファイルのあるフォルダを指定してください";

            if (folderBrowserDialog1.ShowDialog() != DialogResult.OK)
                return false;

            var folderPath = folderBrowserDialog1.SelectedPath;
            return CreateBuilding(folderPath);
        }

        /// <summary>
        /// Projects every outline point through ll4, then subtracts rDdata.X and rDdata.Y so the
        /// buildings share the road origin. It must follow a road load: before one, rDdata.X is
        /// still int.MaxValue. Example: projected X 5300.4 with rDdata.X 5000 becomes 300.4.
        /// </summary>
        public void xml10mmBuildSet()
        {
            pBuilds = new PointF[buildingOrg.tatemono.rinkakus.Count][];
            for (int i = 0; i < buildingOrg.tatemono.rinkakus.Count; i++)
            {
                pBuilds[i] = new PointF[buildingOrg.tatemono.rinkakus[i].controlPoint.Count];
                for (int j = 0; j < buildingOrg.tatemono.rinkakus[i].controlPoint.Count; j++)
                {
                    // ll4 keeps the last point set, so SetLatLon and the two coordinate reads must
                    // stay together for each point.
                    ll4.SetLatLon(buildingOrg.tatemono.rinkakus[i].controlPoint[j].lat, buildingOrg.tatemono.rinkakus[i].controlPoint[j].lon);
                    pBuilds[i][j].X = (float)ll4.XCoordinate();
                    pBuilds[i][j].Y = (float)ll4.YCoordinate();
                }
            }

            for (int i = 0; i < pBuilds.Length; i++)
            {
                for (int j = 0; j < pBuilds[i].Length; j++)
                {
                    pBuilds[i][j].X -= rDdata.X;
                    pBuilds[i][j].Y -= rDdata.Y;
                }
            }
            Application.DoEvents();
            建物読込基盤地図情報ToolStripMenuItem.Enabled = true;
            return;
        }


        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void Form1_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// Single shared projector: each point is set and then read back before the next point is
        /// set.
        /// </summary>
        LatLontoXY4 ll4 = new LatLontoXY4();

        public StateFlags Flag = new StateFlags();

        RoadNetwork network = new RoadNetwork();

        /// <summary>
        /// All loaded outlines, in load order, indexed the same as pBuilds.
        /// </summary>
        Build buildingOrg = new Build();
        Build buildDraw = new Build();

        /// <summary>
        /// Rebuilt on every paint and CSV save from the fields below. matrixTrans holds only the
        /// accumulated pan translations and is applied to world points first. viewScale is the user
        /// zoom, clamped to 1..200. matrix_baseFlip moves the origin to the bottom edge, and
        /// baseScale fits the road box into the picture box.
        /// </summary>
        Matrix matrixPb = new Matrix();  // PictureBox用変換行列
        Matrix matrixTrans = new Matrix();
        float viewScale = 1;
        Matrix matrixFlip = new Matrix();
        Matrix matrix_basePb = new Matrix();
        float baseScale = 1f;
        Matrix matrix_baseFlip = new Matrix();

        /// <summary>
        /// The setter clamps to 3..100, so 2 becomes 3 and 150 becomes 100. The Add and Subtract
        /// keys in Form1_PreviewKeyDown write the field, not this property.
        /// </summary>
        public float MoveSpan1
        {
            get
            {
                return MoveSpan;
            }
            set
            {
                MoveSpan = value;
                if (MoveSpan < 3)
                {
                    MoveSpan = 3;
                }
                if (MoveSpan > 100)
                {
                    MoveSpan = 100;
                }
            }
        }

        /// <summary>
        /// World point drawn at the picture box centre: the middle of the road box after the origin
        /// shift. _PFtargetHome keeps the value from the last CreateLoad.
        /// </summary>
        PointF PFTargetCenter = new PointF(0f, 0f);
        PointF _PFtargetHome = new PointF(0f, 0f);
        Matrix matrixGPSDiff = new Matrix();
        public string title = "";
        /// <summary>
        /// Fit factor from the last road load; it stays 1 when the box has zero width or height.
        /// </summary>
        double bairitu = 1.0;

        /// <summary>
        /// Bounding box of all projected road points in integer world units. The load methods only
        /// grow it and never reset it.
        /// </summary>
        Rectangle rDdata = new Rectangle();
        Point pDataOffset = new Point();
        int viewstep = 1;

        /// <summary>
        /// Pan step in world units for the arrow and NumPad keys.
        /// </summary>
        float MoveSpan = 5f;
        float length = 1.0f;

        float cosR = (float)Math.Cos(0.8);
        float sinR = (float)Math.Sin(0.8);
        PointF[] PolySight = new PointF[3];

        PointF[] PolyCarTarget = new PointF[3];
        /// <summary>
        /// Inverse of the current X scale. Multiplying a width by it keeps that width constant in
        /// pixels: at scale 4 it is 0.25, so a 3 px pen gets width 0.75 in world units.
        /// </summary>
        float current_bairitu_rev = 1.0f; // 表示倍率　小さい数字で大縮尺

        Brush low_speed_brush = new SolidBrush(Color.FromArgb(10, 5, 5, 50));
        Brush low_speed_dark_brush = new SolidBrush(Color.FromArgb(3, 5, 5, 50));

        /// <summary>
        /// Corners of the picture box mapped back into world coordinates by the last paint or CSV
        /// save; IsAllOut tests points against them.
        /// </summary>
        PointF[] pictPoints = new PointF[2];
        /// <summary>
        /// Inverse of the last paint matrix. The save handlers and GetZoomRate read it, so they
        /// measure the view as it was at the last paint, not any zoom queued since.
        /// </summary>
        Matrix InvPaintMat = new Matrix();

        /// <summary>
        /// Header of the status CSV written by SaveDirData2Pix; its six columns match the six
        /// values written after it.
        /// </summary>
        string sakuseijyoukyouIndex = "\"データ名\",\"状態名\",\"画像タイプ\",\"終了Form番号\",\"最大Form番号\",\"1メートルピクセル数\"";

        #region  操作関連
        /// <summary>
        /// Wheel zoom step per unit of delta, scaled by 0.01. See pictureBoxMouseWheel for the
        /// resulting factor.
        /// </summary>
        float viewScaleDiffBase = 0.25f;
        Point prevMousePoint;
        PointF[] diffXY = new PointF[1];
        PointF[] mousePoint = new PointF[1];
        /// <summary>
        /// Set by MouseEnter and cleared by MouseLeave; gates wheel zoom and middle-button drag.
        /// </summary>
        bool picturebox_mouse_float = false;
        #endregion

        private void Form1_MouseWheel(object sender, MouseEventArgs e)
        {
            pictureBoxMouseWheel(-e.Delta);
        }

        /// <summary>
        /// The forwarded delta is negated, so one wheel notch up (Delta 120) arrives as -120 and
        /// gives 1 + 0.25 × 0.01 × 120 = 1.3, a zoom in. A notch down gives 0.7. The picture box
        /// takes focus first.
        /// </summary>
        private void pictureBoxMouseWheel(int wheelDelta)
        {
            if (!picturebox_mouse_float) return;

            pictureBox1.Focus();

            float viewScaleDiff = 1f;
            viewScaleDiff -= (viewScaleDiffBase * 0.01f * wheelDelta);

            OnMapMoving(viewScaleDiff, new PointF(0, 0));
        }

        /// <summary>
        /// Multiplies the zoom, clamps it to 1..200, and adds offsetDiff to the pan. matrixTrans is
        /// applied to world points before any scaling, so offsetDiff is in world units.
        /// </summary>
        private bool OnMapMoving(float viewScaleDiff, PointF offsetDiff)
        {
            viewScale *= viewScaleDiff;
            if (viewScale > 200) viewScale = 200;
            if (viewScale < 1) viewScale = 1;

            matrixTrans.Translate(offsetDiff.X, offsetDiff.Y);

            Flag.map_moved = false;
            pictureBox1.Invalidate();

            // The label uses InvPaintMat from the previous paint; Painting writes it again after
            // the queued repaint.
            label_data_picture_pixcel.Text = GetPicturePixels().ToString();
            return true;
        }

        /// <summary>
        /// Keys build one step: Multiply and Divide change the zoom by ×1.25 or ×0.75, arrows and
        /// NumPad 2/4/6/8 pan by MoveSpan, and Home clears the pan but keeps the zoom. Right and
        /// NumPad6 translate by -MoveSpan, so the content shifts left and the view moves right.
        /// </summary>
        private void Form1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Matrix mtrans = new Matrix();
            float viewScaleDiff = 1f;

            switch (e.KeyCode)
            {
                case Keys.Multiply:
                    viewScaleDiff = viewScaleDiff + 0.25f;
                    Flag.map_moved = true;
                    break;
                case Keys.Divide:
                    viewScaleDiff = viewScaleDiff - 0.25f;
                    Flag.map_moved = true;
                    break;
                case Keys.NumPad6:
                    mtrans.Translate(-MoveSpan, 0, MatrixOrder.Append);
                    Flag.map_moved = true;
                    break;
                case Keys.NumPad4:
                    mtrans.Translate(MoveSpan, 0, MatrixOrder.Append);
                    Flag.map_moved = true;
                    break;
                case Keys.NumPad8:
                    mtrans.Translate(0, -MoveSpan, MatrixOrder.Append);
                    Flag.map_moved = true;
                    break;
                case Keys.NumPad2:
                    mtrans.Translate(0, MoveSpan, MatrixOrder.Append);
                    Flag.map_moved = true;
                    break;
                case Keys.Right:
                    mtrans.Translate(-MoveSpan, 0, MatrixOrder.Append);
                    Flag.map_moved = true;
                    break;
                case Keys.Left:
                    mtrans.Translate(MoveSpan, 0, MatrixOrder.Append);
                    Flag.map_moved = true;
                    break;
                case Keys.Up:
                    mtrans.Translate(0, -MoveSpan, MatrixOrder.Append);
                    Flag.map_moved = true;
                    break;
                case Keys.Down:
                    mtrans.Translate(0, MoveSpan, MatrixOrder.Append);
                    Flag.map_moved = true;
                    break;
                // Discards all accumulated panning; the later Multiply adds the identity mtrans.
                case Keys.Home:
                    matrixTrans = new Matrix(); //変換行列を作る
                    Flag.map_moved = true;
                    break;
                // MoveSpan変更
                case Keys.Add:
                    MoveSpan = MoveSpan * 2;
                    break;
                case Keys.Subtract:
                    MoveSpan = MoveSpan / 2;
                    break;
                case Keys.NumPad3:
                    break;
                case Keys.NumPad5:
                    break;
                case Keys.NumPad7:
                    break;
                case Keys.NumPad9:
                    break;
                case Keys.Separator:
                    break;
                case Keys.Decimal:
                    break;
                default:
                    break;
            }

            if (Flag.map_moved)
            {
                viewScale = viewScale * viewScaleDiff;
                if (viewScale > 200) viewScale = 200;
                if (viewScale < 1) viewScale = 1;
                // Both matrices are pure translations, so the order of this product does not
                // change the result.
                matrixTrans.Multiply(mtrans);        //最後に実行する行列を第一引数にする！！

                Flag.map_moved = false;
                pictureBox1.Invalidate();

                label_data_picture_pixcel.Text = GetPicturePixels().ToString();
            }
        }

        /// <summary>
        /// Maps width class 0 to 6 to the matching pen. Any other value, negative ones included,
        /// falls back to pen0.
        /// </summary>
        public Pen RoadPen(int fukuin)
        {
            switch (fukuin)
            {
                case 0:
                    return pen0;
                case 1:
                    return pen1;
                case 2:
                    return pen2;
                case 3:
                    return pen3;
                case 4:
                    return pen4;
                case 5:
                    return pen5;
                case 6:
                    return pen6;
                default:
                    return pen0;
            }
        }


        /// <summary>
        /// Culling test for Painting. It counts points whose X lies inside the visible X range and,
        /// separately, points whose Y lies inside the visible Y range. It returns true when both
        /// counts are zero, or when the array is empty, and Painting then skips the feature. One
        /// point with X in range is enough to keep a feature.
        /// </summary>
        private bool IsAllOut(PointF[] points)
        {
            if (points.Length <= 0)
            {
                return true;
            }

            int outXNum = 0;
            int outYNum = 0;
            int OutXX = 0;
            int OutYY = 0;

            foreach (var p in points)
            {
                if (p.X < pictPoints[0].X || p.X > pictPoints[1].X)
                {
                    OutXX = 0;
                }
                else { OutXX = 1; }
                if (p.Y < pictPoints[0].Y || p.Y > pictPoints[1].Y)
                {
                    OutYY = 0;
                }
                else { OutYY = 1; }

                outXNum += OutXX;
                outYNum += OutYY;
            }
            if (outXNum <= 0 && outYNum <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each call allocates a new brush that the caller must dispose. Negative input gives a
        /// fully transparent brush. Below 60 the alpha rises by one for every two units, so 30
        /// gives alpha 65, and from 60 up the alpha stays at 80.
        /// </summary>
        public Brush StopBrush(int stoppedSec)
        {
            if (stoppedSec < 0)
            {
                return new SolidBrush(Color.FromArgb(0, 250, 000, 250));
            }
            if (stoppedSec < 60)
            {
                return new SolidBrush(Color.FromArgb(50 + stoppedSec / 2, 185, 005, 010));
            }
            if (stoppedSec >= 60)
            {
                return new SolidBrush(Color.FromArgb(80, 185, 005, 010));
            }
            else { return new SolidBrush(Color.FromArgb(0, 0, 0, 0)); }
        }

        /// <summary>
        /// Same shape as StopBrush with lower alpha: 9 plus one tenth of the input below 60, so 30
        /// gives 12, and 15 from 60 up.
        /// </summary>
        public Brush StopDarkBrush(int stoppedSec)
        {
            if (stoppedSec < 0)
            {
                return new SolidBrush(Color.FromArgb(0, 250, 000, 250));
            }
            if (stoppedSec < 60)
            {
                return new SolidBrush(Color.FromArgb(9 + stoppedSec / 10, 185, 005, 010));
            }
            if (stoppedSec >= 60)
            {
                return new SolidBrush(Color.FromArgb(15, 185, 005, 010));
            }
            else { return new SolidBrush(Color.FromArgb(0, 0, 0, 0)); }
        }

        /// <summary>
        /// Colour ramp over 0..80 after clamping. 0..20 runs blue to cyan (green = speed × 12, so
        /// 10 gives 120). 21..40 lowers blue (30 gives 120). 41..60 raises red (50 gives 80).
        /// 61..80 moves to orange (70 gives 200,200,0). Anything above 80 becomes 81 and lands in
        /// the final branch, 240,60,0.
        /// </summary>
        public Color SpeedColor(int speed)
        {
            if (speed < 0) { speed = 0; }
            if (speed > 80) { speed = 81; }

            if (speed < 21)
            {
                return Color.FromArgb(255, 0, speed * 12, 240);
            }
            if (speed > 20 && speed < 41)
            {
                return Color.FromArgb(255, 0, 240, 240 - (speed - 20) * 12);
            }
            if (speed > 40 && speed < 61)
            {
                return Color.FromArgb(255, (speed - 40) * 8, 240, 0);
            }
            if (speed > 60 && speed < 81)
            {
                return Color.FromArgb(255, 160 + (speed - 60) * 4, 240 - (speed - 60) * 4, 0);
            }
            else
            {
                return Color.FromArgb(255, 240, 60, 0);
            }
        }

        /// <summary>
        /// Same ramp as SpeedColor, wrapped in a new brush that the caller owns.
        /// </summary>
        public Brush SpeedBrush(int speed)
        {
            if (speed < 0) { speed = 0; }
            if (speed > 80) { speed = 81; }

            if (speed < 21)
            {
                return new SolidBrush(Color.FromArgb(255, 0, speed * 12, 240));
            }
            if (speed > 20 && speed < 41)
            {
                return new SolidBrush(Color.FromArgb(255, 0, 240, 240 - (speed - 20) * 12));
            }
            if (speed > 40 && speed < 61)
            {
                return new SolidBrush(Color.FromArgb(255, (speed - 40) * 8, 240, 0));
            }
            if (speed > 60 && speed < 81)
            {
                return new SolidBrush(Color.FromArgb(255, 160 + (speed - 60) * 4, 240 - (speed - 60) * 4, 0));
            }
            else
            {
                return new SolidBrush(Color.FromArgb(255, 240, 60, 0));
            }
        }

        /// <summary>
        /// Same ramp at alpha 235. The width 4 × current_bairitu_rev is read at call time, so the
        /// pen matches the scale of the last paint or save.
        /// </summary>
        public Pen SpeedPen(int speed)
        {
            if (speed < 0) { speed = 0; }
            if (speed > 80) { speed = 81; }

            if (speed < 21)
            {
                return new Pen(Color.FromArgb(235, 0, speed * 12, 240), 4.0f * current_bairitu_rev);
            }
            if (speed > 20 && speed < 41)
            {
                return new Pen(Color.FromArgb(235, 0, 240, 240 - (speed - 20) * 12), 4.0f * current_bairitu_rev);
            }
            if (speed > 40 && speed < 61)
            {
                return new Pen(Color.FromArgb(235, (speed - 40) * 8, 240, 0), 4.0f * current_bairitu_rev);
            }
            if (speed > 60 && speed < 81)
            {
                return new Pen(Color.FromArgb(235, 160 + (speed - 60) * 4, 240 - (speed - 60) * 4, 0), 4.0f * current_bairitu_rev);
            }
            else
            {
                return new Pen(Color.FromArgb(235, 240, 60, 0), 4.0f * current_bairitu_rev);
            }
        }

        /// <summary>
        /// Same ramp at alpha 105 and width 2; only the over-80 branch uses width 1.
        /// </summary>
        public Pen SpeedDarkPen(int speed)
        {
            if (speed < 0) { speed = 0; }
            if (speed > 80) { speed = 81; }

            if (speed < 21)
            {
                return new Pen(Color.FromArgb(105, 0, speed * 12, 240), 2.0f * current_bairitu_rev);
            }
            if (speed > 20 && speed < 41)
            {
                return new Pen(Color.FromArgb(105, 0, 240, 240 - (speed - 20) * 12), 2.0f * current_bairitu_rev);
            }
            if (speed > 40 && speed < 61)
            {
                return new Pen(Color.FromArgb(105, (speed - 40) * 8, 240, 0), 2.0f * current_bairitu_rev);
            }
            if (speed > 60 && speed < 81)
            {
                return new Pen(Color.FromArgb(105, 160 + (speed - 60) * 4, 240 - (speed - 60) * 4, 0), 2.0f * current_bairitu_rev);
            }
            else
            {
                return new Pen(Color.FromArgb(105, 240, 60, 0), 1.0f * current_bairitu_rev);
            }
        }

        /// <summary>
        /// Fixed bands of ten after clamping to 0..41: up to 10 blue, 11..20 green, 21..30 yellow,
        /// 31..40 orange, and 41 red.
        /// </summary>
        public Pen SpeedPenB(int speed)
        {
            if (speed < 0) { speed = 0; }
            if (speed > 41) { speed = 41; }

            if (speed <= 10)
            {
                return new Pen(Color.FromArgb(235, Color.Blue), 4.0f * current_bairitu_rev);
            }
            if (speed > 10 && speed <= 20)
            {
                return new Pen(Color.FromArgb(235, Color.Green), 4.0f * current_bairitu_rev);
            }
            if (speed > 20 && speed <= 30)
            {
                return new Pen(Color.FromArgb(235, Color.Yellow), 4.0f * current_bairitu_rev);
            }
            if (speed > 30 && speed <= 40)
            {
                return new Pen(Color.FromArgb(235, Color.Orange), 4.0f * current_bairitu_rev);
            }
            else
            {
                return new Pen(Color.FromArgb(235, Color.Red), 4.0f * current_bairitu_rev);
            }
        }

        /// <summary>
        /// Same bands as SpeedPenB at alpha 105 with darker colours; the top band is width 1.
        /// </summary>
        public Pen SpeedDarkPenB(int speed)
        {
            if (speed < 0) { speed = 0; }
            if (speed > 41) { speed = 41; }

            if (speed <= 10)
            {
                return new Pen(Color.FromArgb(105, Color.DarkBlue), 2.0f * current_bairitu_rev);
            }
            if (speed > 10 && speed <= 20)
            {
                return new Pen(Color.FromArgb(105, Color.Green), 2.0f * current_bairitu_rev);
            }
            if (speed > 20 && speed <= 30)
            {
                return new Pen(Color.FromArgb(105, 180, 180, 00), 2.0f * current_bairitu_rev);
            }
            if (speed > 30 && speed <= 40)
            {
                return new Pen(Color.FromArgb(105, Color.DarkOrange), 2.0f * current_bairitu_rev);
            }
            else
            {
                return new Pen(Color.FromArgb(105, Color.DarkRed), 1.0f * current_bairitu_rev);
            }
        }

        /// <summary>
        /// GDI+ Matrix calls prepend by default, so a point goes through the calls in reverse: pan,
        /// shift by -PFTargetCenter, zoom, base scale with Y negated, shift by (W/2, -H/2), then
        /// the base flip. The result is x' = (x - cx) × s + W/2 and y' = -(y - cy) × s + H/2, where
        /// s = baseScale × viewScale. Example: an 800×600 box with s = 2 puts a point 10 right and
        /// 5 above the centre at (820, 290). The saveBuildCSV methods repeat this sequence and must
        /// stay in step with it.
        /// </summary>
        private bool pictureBoxMatrixSet()
        {
            //PictureBoxとマウスの描画位置を合わせる行列を求める
            matrixPb.Reset();
            matrixPb.Multiply(matrix_baseFlip);        //地図をPictureBoxとあわせてひっくり  
            matrixPb.Translate(pictureBox1.Width * 0.5f, pictureBox1.Height * -0.5f);
            matrixPb.Scale(baseScale, baseScale * -1);   //中心側に移して倍率（修正B)てX方向に反転を反転する
            matrixPb.Scale(viewScale, viewScale);
            matrixPb.Translate(-PFTargetCenter.X, -PFTargetCenter.Y);   //地図を下図central座標系中心に移動
            matrixPb.Multiply(matrixTrans);        //最後に実行する行列を第一引数にする！！ 拡大縮小・ドラッグ操作

            // Used by pictureBox1_MouseMove to turn pointer pixels into world coordinates.
            invWorldMat = matrixPb.Clone();
            invWorldMat.Invert();

            return true;
        }

        Matrix invWorldMat = new Matrix();


        void Painting(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            pictureBoxMatrixSet();

            // With no rotation, Elements[0] equals s, so at s = 0.5 the inverse is 2. At or below
            // 0.001 the inverse is capped at 1000.
            if (matrixPb.Elements[0] > 0.001)
            {
                current_bairitu_rev = 1f / (matrixPb.Elements[0]);
            }
            else
            {
                current_bairitu_rev = 1000;
            }

            penB.Width = 2.0f * current_bairitu_rev;
            penR.Width = 3.0f * current_bairitu_rev;

            // Mapping the two screen corners through the inverse gives the visible world rectangle
            // used by IsAllOut.
            g.Transform = matrixPb;        //座標系の割りだしを行う  見えている範囲　描画開始
            pictPoints[0].X = 0f;
            pictPoints[0].Y = 0f;
            pictPoints[1].X = pictureBox1.Width;
            pictPoints[1].Y = pictureBox1.Height;
            InvPaintMat = matrixPb.Clone();
            InvPaintMat.Invert();
            InvPaintMat.TransformPoints(pictPoints);//　見えている範囲


            if (Flag.map_ready)
            {
                // road 
                for (int i = 0; i < network.Link.Kukans.Count; i++)
                {
                    if (IsAllOut(pSegs[i]) == false)
                    {
                        try
                        {
                            g.DrawLines(tmpRoadPen, pSegs[i]);
                        }
                        catch
                        {

                        }
                    }
                }

                // The building type picks both fill and outline colours. Fill uses winding mode,
                // and the outline is drawn as an open polyline through the stored points.
                if (pBuilds != null)
                {
                    for (int i = 0; i < buildingOrg.tatemono.rinkakus.Count; i++)
                    {
                        if (IsAllOut(pBuilds[i]) == false)
                        {
                            var zokType = buildingOrg.tatemono.rinkakus[i].BuildingType();
                            switch (zokType)
                            {
                                case 1:
                                    g.FillPolygon(BrushBuildFutsu, pBuilds[i], System.Drawing.Drawing2D.FillMode.Winding);
                                    break;
                                case 2:
                                    g.FillPolygon(BrushBuildKenrou, pBuilds[i], System.Drawing.Drawing2D.FillMode.Winding);
                                    break;
                                case 3:
                                    g.FillPolygon(BrushBuildFutsuMuheki, pBuilds[i], System.Drawing.Drawing2D.FillMode.Winding);
                                    break;
                                case 4:
                                    g.FillPolygon(BrushBuildKenrouMuheki, pBuilds[i], System.Drawing.Drawing2D.FillMode.Winding);
                                    break;
                                default:
                                    g.FillPolygon(brushBuild, pBuilds[i], System.Drawing.Drawing2D.FillMode.Winding);
                                    break;
                            }

                            switch (buildingOrg.tatemono.rinkakus[i].BuildingType())
                            {
                                case 1:
                                    g.DrawLines(PenBuildFutsu, pBuilds[i]);
                                    break;
                                case 2:
                                    g.DrawLines(PenBuildKenrou, pBuilds[i]);
                                    break;
                                case 3:
                                    g.DrawLines(PenBuildFutsuMuheki, pBuilds[i]);
                                    break;
                                case 4:
                                    g.DrawLines(PenBuildKenrouMuheki, pBuilds[i]);
                                    break;
                                default:
                                    g.DrawLines(tmpBuildPen, pBuilds[i]);
                                    break;

                            }
                        }
                    }
                }

                // Refreshes the export-size label from the InvPaintMat just computed.
                label_data_picture_pixcel.Text = GetPicturePixels().ToString();
            }
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            Painting(e.Graphics);
        }

        /// <summary>
        /// After a successful road load with at least one section, building loading is unlocked and
        /// every other map loader is locked.
        /// </summary>
        private void 地図読込基盤地図情報ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CreateRoad(sender, e))
            {
                pictureBox1.Invalidate();
                if (network.Link.Kukans.Count > 0)
                {
                    建物読込基盤地図情報ToolStripMenuItem.Enabled = true;
                    地図読込基盤地図情報ToolStripMenuItem.Enabled = false;
                    空間情報フォルダToolStripMenuItem.Enabled = false;
                    前回開いた地図を使うToolStripMenuItem.Enabled = false;
                    button_easyLoad.Enabled = false;
                }
            }
            label_data_picture_pixcel.Text = GetPicturePixels().ToString();
        }

        /// <summary>
        /// Single-file road load through xml10mmRead; the menu changes mirror the road-load
        /// handler.
        /// </summary>
        private void openFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            if (File.Exists(openFileDialog1.FileName))
            {
                this.Cursor = Cursors.WaitCursor;
                xml10mmRead(openFileDialog1.FileName);
                this.Cursor = Cursors.Default;
            }
            pictureBox1.Invalidate();
            if (network.Link.Kukans.Count > 0)
            {
                建物読込基盤地図情報ToolStripMenuItem.Enabled = true;
                地図読込基盤地図情報ToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Appends every RdEdg section from the folder's road files to network, then reprojects all
        /// sections, grows rDdata, computes the fit scale, and shifts the points to the box origin.
        /// Flag.map_ready ends up true only if some section exists. It returns true whenever it
        /// runs through.
        /// </summary>
        private bool CreateLoad(string dataFolderPath)
        {
            this.Cursor = Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();

            string Filepath = dataFolderPath;
            // Pattern and name filters follow CreateBuilding(string).
            string FileKey = "FG-GML-*-RdEdg*-*.xml";
            var FileNames = System.IO.Directory.GetFiles(
                                Filepath,
                                FileKey,
                                System.IO.SearchOption.TopDirectoryOnly);
            foreach (var strFileName in FileNames)
            {
                if (System.IO.File.Exists(strFileName) == false) continue;
                if (System.IO.Path.GetExtension(strFileName) != ".xml") continue;
                if (System.IO.Path.GetFileName(strFileName).Length < 30) continue;

                using (var fsr = new System.IO.FileStream(strFileName, System.IO.FileMode.Open,
                           System.IO.FileAccess.Read))
                {
                    var myXmlReaderSettings = new System.Xml.XmlReaderSettings();
                    myXmlReaderSettings.IgnoreWhitespace = true;
                    myXmlReaderSettings.IgnoreComments = true;
                    myXmlReaderSettings.ProhibitDtd = false;
                    myXmlReaderSettings.XmlResolver = null;
                    myXmlReaderSettings.ValidationType = System.Xml.ValidationType.Schema;

                    fsr.Position = 0;
                    char[] spl = (" ,:\t\n　").ToCharArray();

                    using (var reader = XmlReader.Create(fsr, myXmlReaderSettings))
                    {
                        int KukanNo = 0;
                        while (reader.Read())
                        {
                            // Same advance-and-check loop as the building reader: at EOF
                            // GetAttribute gives null and the next Read stops.
                            reader.ReadToFollowing("RdEdg"); //ここで次のRdEdgへ
                            if (reader.GetAttribute("gml:id") != null)
                            {
                                KukanNo++;
                                RoadNetwork.kukan tmp = new RoadNetwork.kukan(reader.GetAttribute("gml:id"));
                                // Every section starts with the same width class value; nothing
                                // later in this code changes it.
                                tmp.fukuin_set("線"); //初期値とする
                                reader.ReadToFollowing("gml:posList");
                                string str0 = reader.ReadString();
                                string[] strHairetu = str0.Split(spl, StringSplitOptions.RemoveEmptyEntries);
                                double lat = 0;
                                double lon = 0;
                                // A token that fails to parse sets its component to 0, since
                                // TryParse writes 0 on failure, and the point is still added.
                                for (int i = 0; i < (strHairetu.Length / 2); i++)
                                {
                                    double.TryParse(strHairetu[i * 2 + 0], out lat);
                                    double.TryParse(strHairetu[i * 2 + 1], out lon);

                                    RoadNetwork.latlon tmpLatlon = new RoadNetwork.latlon();
                                    tmpLatlon.lat = lat * 3600;
                                    tmpLatlon.lon = lon * 3600;
                                    tmp.controlPoint.Add(tmpLatlon);

                                }

                                // SectionIndex is the count before add, matching the section's
                                // pSegs index.
                                tmp.SectionIndex = network.Link.Kukans.Count;
                                network.Link.add(tmp);
                            }

                        }
                    }
                }
            }
            pSegs = new PointF[network.Link.Kukans.Count][];
            for (int i = 0; i < network.Link.Kukans.Count; i++)
            {
                pSegs[i] = new PointF[network.Link.Kukans[i].controlPoint.Count];
                for (int j = 0; j < network.Link.Kukans[i].controlPoint.Count; j++)
                {
                    ll4.SetLatLon(network.Link.Kukans[i].controlPoint[j].lat, network.Link.Kukans[i].controlPoint[j].lon);
                    pSegs[i][j].X = (float)ll4.XCoordinate();
                    pSegs[i][j].Y = (float)ll4.YCoordinate();
                    // The int casts truncate, so box edges are whole units. Example: X 1000.7 and
                    // then 1500.2 give X = 1000 and Width = 500.
                    if (rDdata.Y > pSegs[i][j].Y)
                    {
                        rDdata.Y = (int)pSegs[i][j].Y;
                    }
                    if ((rDdata.Y + rDdata.Height) < pSegs[i][j].Y)
                    {
                        rDdata.Height = (int)pSegs[i][j].Y - rDdata.Y;
                    }
                    if (rDdata.X > pSegs[i][j].X)
                    {
                        rDdata.X = (int)pSegs[i][j].X;
                    }
                    if ((rDdata.X + rDdata.Width) < pSegs[i][j].X)
                    {
                        rDdata.Width = (int)pSegs[i][j].X - rDdata.X;
                    }
                }
            }

            if (rDdata.Width > 0 && rDdata.Height > 0)
            {
                // Picks the smaller of the two ratios so the whole box fits. An 800×600 box and a
                // 4000×2000 data box give min(0.2, 0.3) = 0.2.
                bairitu = Math.Min((double)(this.pictureBox1.Width) / rDdata.Width, this.pictureBox1.Height / (double)rDdata.Height);
            }

            // Moves the origin to the bottom edge so that, with the negative Y scale, north is
            // drawn up. Reset first, so that loading roads again does not add the shift twice.
            matrix_baseFlip.Reset();
            matrix_baseFlip.Translate(0, pictureBox1.Height);
            baseScale = (float)bairitu;

            // After this shift pSegs spans 0..Width and 0..Height, and the centre below is simply
            // half the box.
            for (int i = 0; i < pSegs.Length; i++)
            {
                for (int j = 0; j < pSegs[i].Length; j++)
                {
                    pSegs[i][j].X -= rDdata.X;
                    pSegs[i][j].Y -= rDdata.Y;
                }
            }

            PFTargetCenter.X = rDdata.Width / 2f;
            PFTargetCenter.Y = rDdata.Height / 2f;
            _PFtargetHome = new PointF(PFTargetCenter.X, PFTargetCenter.Y);

            // Without any road the origin is still int.MaxValue, so the map is not ready.
            Flag.map_ready = network.Link.Kukans.Count > 0;

            建物読込基盤地図情報ToolStripMenuItem.Enabled = true;
            this.Cursor = Cursors.Default;
            return true;
        }

        /// <summary>
        /// Dialog front end for CreateLoad; returns false on cancel.
        /// </summary>
        private bool CreateRoad(object sender, EventArgs e)
        {

            folderBrowserDialog1.Description = "道路ファイルのあるフォルダを指定してください";

            if (folderBrowserDialog1.ShowDialog() != DialogResult.OK)
                return false;

            var folderPath = folderBrowserDialog1.SelectedPath;
            return CreateLoad(folderPath);
        }

        /// <summary>
        /// Reads a single road file with the same logic as CreateLoad, without the wait cursor and
        /// without updating _PFtargetHome.
        /// </summary>
        public void xml10mmRead(string filePath)//道路ネットワークDataを操作準備
        {
            using (var fsr = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var myXmlReaderSettings = new XmlReaderSettings();
                myXmlReaderSettings.IgnoreWhitespace = true;
                myXmlReaderSettings.IgnoreComments = true;
                myXmlReaderSettings.ProhibitDtd = false;
                myXmlReaderSettings.XmlResolver = null;
                myXmlReaderSettings.ValidationType = ValidationType.Schema;

                fsr.Position = 0;
                char[] spl = (" ,:\t\n　").ToCharArray();

                using (var reader = XmlReader.Create(fsr, myXmlReaderSettings))
                {
                    String strtmp; String[] strHairetu;
                    int KukanNo = 0;
                    while (reader.Read())
                    {
                        reader.ReadToFollowing("RdEdg"); //ここで次のRdEdgへ

                        if (reader.GetAttribute("gml:id") != null)
                        {
                            KukanNo++;
                            RoadNetwork.kukan tmp = new RoadNetwork.kukan(reader.GetAttribute("gml:id"));
                            tmp.fukuin_set("線"); //初期値とする
                            reader.ReadToFollowing("gml:posList");
                            strtmp = reader.ReadString();
                            strHairetu = strtmp.Split(spl, StringSplitOptions.RemoveEmptyEntries);
                            double lat = 0;
                            double lon = 0;
                            for (int i = 0; i < (strHairetu.Length / 2); i++)
                            {
                                double.TryParse(strHairetu[i * 2 + 0], out lat);
                                double.TryParse(strHairetu[i * 2 + 1], out lon);

                                RoadNetwork.latlon tmpLatlon = new RoadNetwork.latlon();
                                tmpLatlon.lat = lat * 3600;
                                tmpLatlon.lon = lon * 3600;
                                tmp.controlPoint.Add(tmpLatlon);

                            }

                            tmp.SectionIndex = network.Link.Kukans.Count;
                            network.Link.add(tmp);
                        }
                    }
                }
            }
            pSegs = new PointF[network.Link.Kukans.Count][];
            for (int i = 0; i < network.Link.Kukans.Count; i++)
            {
                pSegs[i] = new PointF[network.Link.Kukans[i].controlPoint.Count];
                for (int j = 0; j < network.Link.Kukans[i].controlPoint.Count; j++)
                {
                    ll4.SetLatLon(network.Link.Kukans[i].controlPoint[j].lat, network.Link.Kukans[i].controlPoint[j].lon);
                    pSegs[i][j].X = (float)ll4.XCoordinate();
                    pSegs[i][j].Y = (float)ll4.YCoordinate();
                    if (rDdata.Y > pSegs[i][j].Y)
                    {
                        rDdata.Y = (int)pSegs[i][j].Y;
                    }
                    if ((rDdata.Y + rDdata.Height) < pSegs[i][j].Y)
                    {
                        rDdata.Height = (int)pSegs[i][j].Y - rDdata.Y;
                    }
                    if (rDdata.X > pSegs[i][j].X)
                    {
                        rDdata.X = (int)pSegs[i][j].X;
                    }
                    if ((rDdata.X + rDdata.Width) < pSegs[i][j].X)
                    {
                        rDdata.Width = (int)pSegs[i][j].X - rDdata.X;
                    }
                }
            }

            if (rDdata.Width > 0 && rDdata.Height > 0)
            {
                bairitu = Math.Min((double)(this.pictureBox1.Width) / rDdata.Width, this.pictureBox1.Height / (double)rDdata.Height);
            }

            matrix_baseFlip.Reset();
            matrix_baseFlip.Translate(0, pictureBox1.Height);
            baseScale = (float)bairitu;

            for (int i = 0; i < pSegs.Length; i++)
            {
                for (int j = 0; j < pSegs[i].Length; j++)
                {
                    pSegs[i][j].X -= rDdata.X;
                    pSegs[i][j].Y -= rDdata.Y;
                }
            }

            PFTargetCenter.X = rDdata.Width / 2f;
            PFTargetCenter.Y = rDdata.Height / 2f;

            Flag.map_ready = network.Link.Kukans.Count > 0;

            建物読込基盤地図情報ToolStripMenuItem.Enabled = true;

        }

        /// <summary>
        /// The default name joins the date and time parts without zero padding, so hour 9 and
        /// minute 7 contribute "97". The save itself runs in saveFileDialog1_FileOk.
        /// </summary>
        private void DataSaveBbutton_Click(object sender, EventArgs e)
        {
            saveFileDialog1.FileName = System.DateTime.Now.Year + "" + System.DateTime.Now.Month + "" +
                System.DateTime.Now.Day + "" + System.DateTime.Now.Hour + "" + System.DateTime.Now.Minute + "" +
                System.DateTime.Now.Second + "" + ".csv";
            saveFileDialog1.Filter = "CSV ファイル|*.csv|すべてのファイル|*.*";
            saveFileDialog1.ShowDialog();
        }

        /// <summary>
        /// Returns true as soon as one screen-space point lies inside the picture box, with both
        /// edges included; x = 800 still counts for an 800-wide box.
        /// </summary>
        bool isWrited(PointF[] points)
        {
            Rectangle viewRect = new Rectangle(0, 0, pictureBox1.Width, pictureBox1.Height);
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].X >= viewRect.X && points[i].X <= viewRect.Width && points[i].Y >= viewRect.Y && points[i].Y <= viewRect.Height)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes one row per building with at least three vertices and at least one vertex on
        /// screen, using the same matrix as Painting. Coordinates are screen pixels truncated to
        /// int, and each row ends with the fixed attribute L.
        /// </summary>
        private void saveBuildCSV(string filePath)
        {
            if (Flag.map_ready)
            {
                using (var sw = new StreamWriter(filePath, false, Encoding.UTF8))
                {

                    matrixPb.Reset();
                    matrixPb.Multiply(matrix_baseFlip);        //地図をPictureBoxとあわせてひっくり  
                    matrixPb.Translate(pictureBox1.Width * 0.5f, pictureBox1.Height * -0.5f);
                    matrixPb.Scale(baseScale, baseScale * -1);   //中心側に移して倍率（修正B)てX方向に反転を反転する
                    matrixPb.Scale(viewScale, viewScale);
                    matrixPb.Translate(-PFTargetCenter.X, -PFTargetCenter.Y);   //地図を下図central座標系中心に移動
                    matrixPb.Multiply(matrixTrans);        //最後に実行する行列を第一引数にする！！

                    if (matrixPb.Elements[0] > 0.001)
                    {
                        current_bairitu_rev = 1f / (matrixPb.Elements[0]);
                    }
                    else
                    {
                        current_bairitu_rev = 1000;

                    }



                    pictPoints[0].X = 0;
                    pictPoints[0].Y = 0;
                    pictPoints[1].X = pictureBox1.Width;
                    pictPoints[1].Y = pictureBox1.Height;

                    InvPaintMat = matrixPb.Clone();
                    InvPaintMat.Invert();

                    InvPaintMat.TransformPoints(pictPoints);




                    sw.WriteLine(
@"""頂点数"",""X1座標"",""Y1座標"",""X2座標"",""Y2座標"",""X3座標"",""Y3座標"",""X4座標"",""Y4座標"",""X5座標"",""Y5座標"",""X6座標"",""Y6座標"",""X7座標"",""Y7座標"",""X8座標"",""Y8座標"",""X9座標"",""Y9座標"",""X10座標"",""Y10座標"",""X11座標"",""Y11座標"",""X12座標"",""Y12座標"",""X13座標"",""Y13座標"",""X14座標"",""Y14座標"",""X15座標"",""Y15座標"",""X16座標"",""Y16座標"",""X17座標"",""Y17座標"",""X18座標"",""Y18座標"",""X19座標"",""Y19座標"",""X20座標"",""Y20座標"",""X21座標"",""Y21座標"",""X22座標"",""Y22座標"",""X23座標"",""Y23座標"",""X24座標"",""Y24座標"",""X25座標"",""Y25座標"",""属性""");

                    if (pBuilds != null)
                    {
                        for (int i = 0; i < pBuilds.Length; i++)
                        {
                            // Points are copied because TransformPoints overwrites its argument
                            // and pBuilds must stay in world units.
                            if (pBuilds[i].Length > 2)
                            {
                                PointF[] tmpPs = new PointF[pBuilds[i].Length];
                                for (int j = 0; j < tmpPs.Length; j++)
                                {
                                    tmpPs[j].X = pBuilds[i][j].X;
                                    tmpPs[j].Y = pBuilds[i][j].Y;
                                }
                                matrixPb.TransformPoints(tmpPs);

                                if (isWrited(tmpPs))
                                {
                                    // write

                                    var writeVertex = new System.Collections.Generic.List<Point>();
                                    writeVertex.Add(new Point((int)(tmpPs[0].X), (int)(tmpPs[0].Y)));
                                    for (int j = 1; j < tmpPs.Length; j++)
                                    {
                                        // A vertex is skipped when its truncated pixel equals that
                                        // of the previous source vertex. For example (10.2, 5.9)
                                        // after (10.8, 5.1) both truncate to (10, 5).
                                        if (((int)tmpPs[j].X - (int)tmpPs[j - 1].X) != 0 || ((int)(tmpPs[j].Y) - (int)tmpPs[j - 1].Y) != 0)
                                        {
                                            writeVertex.Add(new Point((int)(tmpPs[j].X), (int)(tmpPs[j].Y)));
                                        };
                                    }
                                    // Rows always hold 25 coordinate pairs: 30 vertices are cut to
                                    // the first 25, and 4 vertices are followed by 21 pairs of
                                    // 0,0.
                                    int hennumWrite = Math.Min(25, writeVertex.Count);

                                    sw.Write(hennumWrite);
                                    for (int j = 0; j < hennumWrite; j++)
                                    {
                                        // For an int argument, ShiSyaGonyu returns the same value,
                                        // as long as the value times 10000 fits in an int
                                        // (magnitude below 214748).
                                        sw.Write("," + (int)ShiSyaGonyu(writeVertex[j].X, 3) + "," + (int)ShiSyaGonyu(writeVertex[j].Y, 3));
                                    }



                                    for (int j = 0; j < 25 - hennumWrite; j++)
                                    {
                                        sw.Write(",0" + ",0");
                                    }
                                    sw.WriteLine(",L");
                                }

                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Truncates toward zero at iDigits decimals: 1.239 at 2 digits gives 1.23, and -1.239
        /// gives -1.23.
        /// </summary>
        private double ToRoundDown(double dValue, int iDigits)
        {
            double dCoef = System.Math.Pow(10, iDigits);

            return dValue > 0 ? System.Math.Floor(dValue * dCoef) / dCoef :
                                System.Math.Ceiling(dValue * dCoef) / dCoef;
        }

        /// <summary>
        /// Rounds half away from zero at iDigits decimals. Example with 3 digits: 1.23456 gives
        /// dInt 12345.6 and mod 5, and the extra 10 makes it 12355.6. floor(1235.56)/1000 then
        /// gives 1.235, while 1.2344 gives 1.234 and -1.23456 gives -1.235. dValue·10^(iDigits+1)
        /// must fit in an int for the mod step.
        /// </summary>
        private double ShiSyaGonyu(double dValue, int iDigits)
        {
            double dCoef = System.Math.Pow(10, iDigits);
            double dInt = dValue * dCoef * 10;

            int mod = ((int)dInt) - ((int)dInt / 10) * 10;
            int dec = 0;
            if(mod>=5)
            { dec = 10; }
            else if(mod<=-5)
            {dec = -10; }

            dInt += dec;

            dInt = dValue > 0 ? System.Math.Floor(dInt / 10) / dCoef :
                                System.Math.Ceiling(dInt / 10) / dCoef;
            return  dInt;
        }

        /// <summary>
        /// Controls that can hold focus forward PreviewKeyDown here, so pan and zoom keys still
        /// reach Form1_PreviewKeyDown.
        /// </summary>
        private void DataSaveBbutton_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Form1_PreviewKeyDown(sender, e);
        }

        /// <summary>
        /// Pixels per world unit come from the last painted view: 800 px showing 400 units gives 2.
        /// The rate, rounded to three decimals, is added to the chosen name, so a.csv becomes
        /// a_2.csv, with a_2.bmp beside it. The existing-file message does not stop the save.
        /// </summary>
        private void saveFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            string filepath = saveFileDialog1.FileName;

            if (System.IO.File.Exists(filepath))
            {
                MessageBox.Show("ファイルは存在します 別のファイル名にしてください");
            }

            Matrix invMappingPaint = InvPaintMat;
            PointF[] points = new PointF[2];
            points[0] = new PointF(0, 0);
            points[1] = new PointF(pictureBox1.Width, pictureBox1.Height);
            invMappingPaint.TransformPoints(points);
            float xDist = Math.Abs(points[0].X - points[1].X);
            float rate = pictureBox1.Width / xDist;            //ピクセル／ｍ
            double rate2 = (ShiSyaGonyu(rate,3));

            string savefilepath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filepath), System.IO.Path.GetFileNameWithoutExtension(filepath) +
            "_" + rate2 + System.IO.Path.GetExtension(filepath));

            saveBuildCSV(savefilepath);
            saveBuildCaps(savefilepath);
        }

        /// <summary>
        /// Renders pictureBox1 into a bitmap of its client size by running its background and paint
        /// handlers on a bitmap Graphics. It writes a .bmp with the CSV's base name and returns
        /// false without writing if that file already exists.
        /// </summary>
        private bool saveBuildCaps(string filepath)
        {
            string savefilepath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filepath), System.IO.Path.GetFileNameWithoutExtension(filepath));

            savefilepath += ".bmp";

            if (System.IO.File.Exists(savefilepath))
            {
                return false;
            }

            Rectangle rect = pictureBox1.ClientRectangle;
            Bitmap pixmapData = new Bitmap(rect.Width, rect.Height);
            using (Graphics g = Graphics.FromImage(pixmapData))
            {
                PaintEventArgs pe = new PaintEventArgs(g, rect);
                this.InvokePaintBackground(pictureBox1, pe);
                this.InvokePaint(pictureBox1, pe);



                pixmapData.Save(savefilepath, System.Drawing.Imaging.ImageFormat.Bmp);
                g.Dispose();
            }
            pixmapData.Dispose();

            return true;
        }


        private void button_cap_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rescales the export to 2 pixels per world unit: at rate 0.2 the factor 2.0 / rate is 10.
        /// The name suffix 2.0 / rate × rate always comes out as 2, giving a_2.csv. The image goes
        /// to 背景.jpg in the same folder.
        /// </summary>
        private void saveFileDialog2_FileOk(object sender, CancelEventArgs e)
        {
            string filepath = saveFileDialog2.FileName;

            if (System.IO.File.Exists(filepath))
            {
                MessageBox.Show("ファイルは存在します 別のファイル名にしてください");
            }

            Matrix invMappingPaint = InvPaintMat;
            PointF[] points = new PointF[2];
            points[0] = new PointF(0, 0);
            points[1] = new PointF(pictureBox1.Width, pictureBox1.Height);
            invMappingPaint.TransformPoints(points);
            float xDist = Math.Abs(points[0].X - points[1].X);
            float rate = pictureBox1.Width / xDist;

            string savefilepath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filepath), System.IO.Path.GetFileNameWithoutExtension(filepath) +
                "_" + (ShiSyaGonyu(2.0 / rate * rate,3)) + System.IO.Path.GetExtension(filepath));

            saveBuildCSV(savefilepath, 2.0 / rate);
            saveBuildCaps(savefilepath, 2.0 / rate);
        }

        private void folderBrowserDialog2_HelpRequest(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same time-based default name as DataSaveBbutton_Click; the save runs in
        /// saveFileDialog2_FileOk.
        /// </summary>
        private void Data2pixmSaveButton_Click(object sender, EventArgs e)
        {
            saveFileDialog2.FileName = System.DateTime.Now.Year + "" + System.DateTime.Now.Month + "" +
                System.DateTime.Now.Day + "" + System.DateTime.Now.Hour + "" + System.DateTime.Now.Minute + "" +
                System.DateTime.Now.Second + "" + ".csv";
            saveFileDialog2.Filter = "CSV ファイル|*.csv|すべてのファイル|*.*";
            saveFileDialog2.ShowDialog();

        }


        /// <summary>
        /// Like saveBuildCSV(string) but replaces any existing file, clearing read-only first, and
        /// multiplies screen coordinates by rate before truncation. The last column comes from
        /// BuildingType(): type 1 and unknown types give L, and types 2 to 4 give B.
        /// </summary>
        private void saveBuildCSV(string filePath, double rate)
        {
            if (Flag.map_ready)
            {
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.FileInfo fi1 = new System.IO.FileInfo(filePath);
                    if (fi1.Exists)
                    {
                        if ((fi1.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                        {
                            fi1.Attributes = System.IO.FileAttributes.Normal;
                        }
                        fi1.Delete();
                    }
                }
                using (var sw = new StreamWriter(filePath, false, Encoding.UTF8))
                {

                    matrixPb.Reset();
                    matrixPb.Multiply(matrix_baseFlip);        //地図をPictureBoxとあわせてひっくり  
                    matrixPb.Translate(pictureBox1.Width * 0.5f, pictureBox1.Height * -0.5f);
                    matrixPb.Scale(baseScale, baseScale * -1);   //中心側に移して倍率（修正B)てX方向に反転を反転する
                    matrixPb.Scale(viewScale, viewScale);
                    matrixPb.Translate(-PFTargetCenter.X, -PFTargetCenter.Y);   //地図を下図central座標系中心に移動
                    matrixPb.Multiply(matrixTrans);        //最後に実行する行列を第一引数にする！！

                    if (matrixPb.Elements[0] > 0.001)
                    {
                        current_bairitu_rev = 1f / (matrixPb.Elements[0]);
                    }
                    else
                    {
                        current_bairitu_rev = 1000;

                    }
                    pictPoints[0].X = 0;
                    pictPoints[0].Y = 0;
                    pictPoints[1].X = pictureBox1.Width;
                    pictPoints[1].Y = pictureBox1.Height;

                    InvPaintMat = matrixPb.Clone();
                    InvPaintMat.Invert();

                    InvPaintMat.TransformPoints(pictPoints);



                    sw.WriteLine(
@"""頂点数"",""X1座標"",""Y1座標"",""X2座標"",""Y2座標"",""X3座標"",""Y3座標"",""X4座標"",""Y4座標"",""X5座標"",""Y5座標"",""X6座標"",""Y6座標"",""X7座標"",""Y7座標"",""X8座標"",""Y8座標"",""X9座標"",""Y9座標"",""X10座標"",""Y10座標"",""X11座標"",""Y11座標"",""X12座標"",""Y12座標"",""X13座標"",""Y13座標"",""X14座標"",""Y14座標"",""X15座標"",""Y15座標"",""X16座標"",""Y16座標"",""X17座標"",""Y17座標"",""X18座標"",""Y18座標"",""X19座標"",""Y19座標"",""X20座標"",""Y20座標"",""X21座標"",""Y21座標"",""X22座標"",""Y22座標"",""X23座標"",""Y23座標"",""X24座標"",""Y24座標"",""X25座標"",""Y25座標"",""属性""");

                    if (pBuilds != null)
                    {
                        for (int i = 0; i < pBuilds.Length; i++)
                        {
                            if (pBuilds[i].Length > 2)
                            {
                                PointF[] tmpPs = new PointF[pBuilds[i].Length];
                                for (int j = 0; j < tmpPs.Length; j++)
                                {
                                    tmpPs[j].X = pBuilds[i][j].X;
                                    tmpPs[j].Y = pBuilds[i][j].Y;
                                }
                                matrixPb.TransformPoints(tmpPs);

                                if (isWrited(tmpPs))
                                {
                                    // write

                                    var writeVertex = new List<Point>();
                                    // With rate 10, a vertex at screen (12.34, 5.6) is written as
                                    // (123, 56).
                                    writeVertex.Add(new Point((int)(tmpPs[0].X * rate), (int)(tmpPs[0].Y * rate)));
                                    for (int j = 1; j < tmpPs.Length; j++)
                                    {
                                        // The duplicate test still compares unscaled pixels, so
                                        // the scale factor does not affect which vertices are
                                        // kept.
                                        if (((int)tmpPs[j].X - (int)tmpPs[j - 1].X) != 0 || ((int)(tmpPs[j].Y) - (int)tmpPs[j - 1].Y) != 0)
                                        {
                                            writeVertex.Add(new Point((int)(tmpPs[j].X * rate), (int)(tmpPs[j].Y * rate)));
                                        };
                                    }
                                    int hennumWrite = Math.Min(25, writeVertex.Count);

                                    sw.Write(hennumWrite);
                                    for (int j = 0; j < hennumWrite; j++)
                                    {
                                        sw.Write("," + (int)ShiSyaGonyu(writeVertex[j].X,3) + "," + (int)ShiSyaGonyu(writeVertex[j].Y, 3));
                                    }


                                    for (int j = 0; j < 25 - hennumWrite; j++)
                                    {
                                        sw.Write(",0" + ",0");
                                    }

                                    //建物.csvの属性追記　
                                    switch (buildingOrg.tatemono.rinkakus[i].BuildingType())
                                    {
                                        case 1:     //普通
                                            sw.WriteLine(",L");
                                            break;
                                        case 2:     //堅牢
                                            sw.WriteLine(",B");
                                            break;
                                        case 3:     //普通無壁
                                            sw.WriteLine(",B");
                                            break;
                                        case 4:     //堅牢無壁
                                            sw.WriteLine(",B");
                                            break;
                                        default:
                                            sw.WriteLine(",L");
                                            break;
                                    }

                                }

                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always writes 背景.jpg in the CSV's folder, replacing an existing one. The screen render
        /// is resampled by rate, so 800×600 at rate 10 becomes 8000×6000, and saved as JPEG at
        /// quality 98.
        /// </summary>
        bool saveBuildCaps(string filepath, double rate)
        {
            string savefilepath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filepath), "背景");

            savefilepath += ".jpg";

            if (System.IO.File.Exists(savefilepath))
            {
                System.IO.FileInfo fi1 = new System.IO.FileInfo(savefilepath);
                if (fi1.Exists)
                {
                    if ((fi1.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                    {
                        fi1.Attributes = System.IO.FileAttributes.Normal;
                    }
                    fi1.Delete();
                }
            }

            Rectangle rect = pictureBox1.ClientRectangle;
            Bitmap orgBitmap = new Bitmap(rect.Width, rect.Height);

            using (Graphics g = Graphics.FromImage(orgBitmap))
            {
                PaintEventArgs pe = new PaintEventArgs(g, rect);
                this.InvokePaintBackground(pictureBox1, pe);
                this.InvokePaint(pictureBox1, pe);

                Bitmap pixmapData = new Bitmap(orgBitmap, new Size((int)(rect.Width * rate), (int)(rect.Height * rate)));
                EncoderParameters ep = new EncoderParameters(1);
                EncoderParameter p = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 98L);
                ep.Param[0] = p;
                ImageCodecInfo ic = GetEncoderInfo("image/jpeg");
                pixmapData.Save(savefilepath, ic, ep);
                pixmapData.Dispose();
                ep.Dispose();

                g.Dispose();
            }
            orgBitmap.Dispose();
            return true;
        }

        /// <summary>
        /// Linear search of the installed GDI+ encoders by MIME type; returns null when none
        /// matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            var arrayICI = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo codecInfo in arrayICI)
            {
                if (codecInfo.MimeType == mimeType)
                {
                    return codecInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// With a command-line argument, it is used as the output folder with no dialog, and a
        /// missing folder makes the click do nothing. Without arguments, the folder comes from a
        /// dialog.
        /// </summary>
        private void DirData2pixmSaveButton_Click(object sender, EventArgs e)
        {
            string[] comArgs = System.Environment.GetCommandLineArgs();  //コマンドライン引数を取得
            if (comArgs.Length >= 2)
            {
                var selectedFolderPath = comArgs[1];// args[0] は常にexe文字列フルパス

                if(Directory.Exists(selectedFolderPath))
                {
                    SaveDirData2Pix(selectedFolderPath);
                    MessageBox.Show(@"フォルダ："+ selectedFolderPath+@"に出力しました");
                    return;
                }
            }
            else
            {
                folderBrowserDialog3.Reset();
                folderBrowserDialog3.Description = "建物データを保存するフォルダを指定してください";
                if (folderBrowserDialog3.ShowDialog() == DialogResult.OK)
                {
                    SaveDirData2Pix(folderBrowserDialog3.SelectedPath);
                }
            }
   
        }

        /// <summary>
        /// Writes three files into an 初期状態 subfolder of the chosen folder: the 2px-per-unit
        /// building CSV, 背景.jpg, and a one-row status CSV. If the building CSV exists the user is
        /// asked first, with No as the default, and No returns false.
        /// </summary>
        public bool SaveDirData2Pix(string selectedFolderPath)
        {
            if (!Directory.Exists(@selectedFolderPath + @"\初期状態"))
            {
                Directory.CreateDirectory(@selectedFolderPath + @"\初期状態");
            }

            selectedFolderPath = selectedFolderPath + @"\初期状態";

            string saveBuildFilepath = selectedFolderPath + @"\建物＿形態.csv";
            if (File.Exists(saveBuildFilepath))
            {
                DialogResult result =
                    MessageBox.Show("建物形態データファイルが存在します。上書きしますか？",
                            "質問",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button2);

                if (result == DialogResult.Yes)
                {

                }
                //「いいえ」が選択された時
                else if (result == DialogResult.No)
                {
                    return false;
                }

            }

            // Same rate as saveFileDialog2_FileOk, taken from the last painted view.
            Matrix invMappingPaint = InvPaintMat;
            PointF[] points = new PointF[2];
            points[0] = new PointF(0, 0);
            points[1] = new PointF(pictureBox1.Width, pictureBox1.Height);
            invMappingPaint.TransformPoints(points);
            float xDist = Math.Abs(points[0].X - points[1].X);
            float rate_float = pictureBox1.Width / xDist;            //ピクセル／ｍ

            saveBuildCSV(saveBuildFilepath, 2.0 / rate_float);
            saveBuildCaps(saveBuildFilepath, 2.0 / rate_float);

            string saveSakuseijyoukyouFilepath = selectedFolderPath + @"\データ作成状況.csv";

            if (File.Exists(saveSakuseijyoukyouFilepath))
            {
                System.IO.FileInfo fi1 = new System.IO.FileInfo(saveSakuseijyoukyouFilepath);
                if (fi1.Exists)
                {
                    if ((fi1.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                    {
                        fi1.Attributes = System.IO.FileAttributes.Normal;
                    }
                    fi1.Delete();
                }
            }
            // The status file uses code page 932 (Shift_JIS) while the building CSV uses UTF-8.
            using (StreamWriter sw = new StreamWriter(saveSakuseijyoukyouFilepath, false, Encoding.GetEncoding(932)))
            {
                sw.WriteLine(sakuseijyoukyouIndex);
                {
                    string str = selectedFolderPath;
                    string[] strFF;
                    string dataName;
                    string imgSuffix;
                    char[] spl = (@"\/").ToCharArray();

                    // The data name is the folder above 初期状態: C:\work\siteA\初期状態 splits to give
                    // siteA. For a drive root such as C:\ the doubled separator leaves an empty
                    // name.
                    strFF = str.Split(spl);
                    dataName = strFF[strFF.Length - 2];

                    imgSuffix = ".jpg";

                    // The last value, 2, matches the 2.0 factor used for the CSV and the image.
                    string Str0 = "\"" + dataName + "\",\"初期状態\",\"" + imgSuffix + "\",3,3,2";
                    sw.WriteLine(Str0);
                }
            }
            return true;
        }

        private void DirData2pixmSaveButton_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Form1_PreviewKeyDown(sender, e);
        }

        private void Data2pixmSaveButton_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Form1_PreviewKeyDown(sender, e);
        }

        /// <summary>
        /// Size of the image the 2px export would produce: an 800×600 box with GetZoomRate 10 gives
        /// 8000×6000.
        /// </summary>
        public Point GetPicturePixels()
        {
            double rate = GetZoomRate();

            Rectangle rect = pictureBox1.ClientRectangle;
            return new Point((int)(rect.Width * rate), (int)(rect.Height * rate));
        }

        /// <summary>
        /// Visible world width over box width gives pixels per unit, and 2 divided by it is the
        /// export factor. At s = 0.2 an 800 px box shows 4000 units, so the rate is 0.2 and the
        /// result 10. Before the first paint InvPaintMat is the identity, giving 2.
        /// </summary>
        public double GetZoomRate()
        {
            Matrix invMappingPaint = InvPaintMat.Clone();
            PointF[] points = new PointF[2];
            points[0] = new PointF(0, 0);
            points[1] = new PointF(pictureBox1.Width, pictureBox1.Height);
            invMappingPaint.TransformPoints(points);
            float xDist = Math.Abs(points[0].X - points[1].X);
            float rate = pictureBox1.Width / xDist;
            return 2.0 / rate;
        }

        private void label_picture_size_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Form1_PreviewKeyDown(sender, e);
        }

        private void label_data_picture_pixcel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Form1_PreviewKeyDown(sender, e);
        }

        private void checkBox_picturesizeLimit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Form1_PreviewKeyDown(sender, e);
        }

        private void comboBox_pixcelLimit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Form1_PreviewKeyDown(sender, e);
        }

        /// <summary>
        /// Loads roads and then buildings from one folder, stores the path for the next start, and
        /// on success locks all loaders and enables folder export.
        /// </summary>
        private void 空間情報フォルダToolStripMenuItem_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.Description = "道路ファイルのあるフォルダを指定してください";

            if (folderBrowserDialog1.ShowDialog() != DialogResult.OK)
                return;

            var folderPath = folderBrowserDialog1.SelectedPath;
            if (mapLoadFromFolder(folderPath))
            {
                建物読込基盤地図情報ToolStripMenuItem.Enabled = false;
                地図読込基盤地図情報ToolStripMenuItem.Enabled = false;
                空間情報フォルダToolStripMenuItem.Enabled = false;
                前回開いた地図を使うToolStripMenuItem.Enabled = false;
                button_easyLoad.Enabled = false;

                DirData2pixmSaveButton.Enabled = true;
            }
        }

        /// <summary>
        /// Reuses the folder read at startup; unlike mapLoadFromFolder it does not write the path
        /// file again.
        /// </summary>
        private bool autoLoadMapFolder()
        {
            if (Directory.Exists(prevDataFolderPath))
            {

                if (CreateLoad(prevDataFolderPath) == false)
                { return false; }
                if (CreateBuilding(prevDataFolderPath) == false)
                { return false; }

                pictureBox1.Invalidate();
                label_data_picture_pixcel.Text = GetPicturePixels().ToString();
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Roads must load before buildings, since the building points are shifted by the road
        /// origin. The folder path is stored only after both loads succeed.
        /// </summary>
        private bool mapLoadFromFolder(string folderPath)
        {
            if (Directory.Exists(folderPath) == false)
                return false;
            if (CreateLoad(folderPath) == false)
            { return false; }
            if (CreateBuilding(folderPath) == false)
            { return false; }

            pictureBox1.Invalidate();
            label_data_picture_pixcel.Text = GetPicturePixels().ToString();
            saveMapDataFolderPath(folderPath);
            return true;
        }

        /// <summary>
        /// 地図データフォルダのパスを設定ファイルに保存する
        /// </summary>
        /// <returns></returns>
        private bool saveMapDataFolderPath(string mapDataFolderPath)
        {
            if (Directory.Exists(mapDataFolderPath) == false)
                return false;

            try
            {

                using (var sw = new System.IO.StreamWriter(defaultDataFolderFilePath, false, System.Text.Encoding.GetEncoding("Shift_JIS")))
                {
                    sw.WriteLine(mapDataFolderPath);
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
            return true;
        }

        private void button_easyLoad_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Form1_PreviewKeyDown(sender, e);
        }

        /// <summary>
        /// Same loading and locking as the quick-load button.
        /// </summary>
        private void 前回開いた地図を使うToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (autoLoadMapFolder())
            {
                建物読込基盤地図情報ToolStripMenuItem.Enabled = false;
                地図読込基盤地図情報ToolStripMenuItem.Enabled = false;
                空間情報フォルダToolStripMenuItem.Enabled = false;
                前回開いた地図を使うToolStripMenuItem.Enabled = false;
                button_easyLoad.Enabled = false;

                DirData2pixmSaveButton.Enabled = true;
            }
        }

        private void button_easyLoad_Click(object sender, EventArgs e)
        {
            if (autoLoadMapFolder())
            {
                建物読込基盤地図情報ToolStripMenuItem.Enabled = false;
                地図読込基盤地図情報ToolStripMenuItem.Enabled = false;
                空間情報フォルダToolStripMenuItem.Enabled = false;
                前回開いた地図を使うToolStripMenuItem.Enabled = false;
                button_easyLoad.Enabled = false;

                DirData2pixmSaveButton.Enabled = true;
            }
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            picturebox_mouse_float = false;
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            picturebox_mouse_float = true;
        }

        /// <summary>
        /// mousePoint gets the pointer in world coordinates through invWorldMat from the last
        /// paint. Middle-button drag pans the map.
        /// </summary>
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (picturebox_mouse_float)
            {
                mousePoint[0].X = e.X;
                mousePoint[0].Y = e.Y;
                invWorldMat.TransformPoints(mousePoint);
                if (e.Button == MouseButtons.Middle)
                {
                    // 画面移動
                    diffXY[0] = new PointF(e.X - prevMousePoint.X, e.Y - prevMousePoint.Y);

                    // World Y grows upward while screen Y grows downward, so the Y drag delta is
                    // negated. Dividing by the drawn scale turns screen pixels into world units.
                    PointF diff = new PointF((e.X - prevMousePoint.X) / (baseScale * viewScale), (prevMousePoint.Y - e.Y) / (baseScale * viewScale));

                    // Moving the reference point every event makes each delta incremental.
                    // Example: with s = 1, a drag 10 px right and 4 px down pans by (10, -4) world
                    // units, and the map follows the pointer.
                    prevMousePoint = e.Location;

                    OnMapMoving(1.0f, diff);
                    return;
                }
            }
        }

        private void pictureBox1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {

        }

        /// <summary>
        /// Records where a middle-button drag starts. Without it the first delta would be measured
        /// from where the last drag ended.
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                prevMousePoint = e.Location;
            };
            pictureBox1.Invalidate();
        }

        private void label1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Form1_PreviewKeyDown(sender, e);
        }

    }
}

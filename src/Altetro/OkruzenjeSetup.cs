/*
 * Runs a WinForms dialog that checks for, downloads and silently installs four prerequisites: a
 * registry-checked package, a .NET Framework release, SQL CE and, if its box is ticked, WinRAR.
 * Clicking Install runs the Install methods in a fixed order on the UI thread. Each one skips the
 * work if its check passes; otherwise it downloads an installer into targetFolder through
 * Download, runs it and waits, then deletes it. MyButton and its subclasses draw the dialog's
 * rounded gradient buttons, using RoundedRectangleF for the outline and Udf to load their images
 * from embedded resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Reflection;
using System.Resources;

namespace Altetro
{
    public class OkruzenjeSetup : Form
    {
        /// <summary>
        /// Scratch folder for downloaded installers. Paths are built by plain concatenation, so
        /// this string must end with a path separator for files to land inside it.
        /// </summary>
        string targetFolder = Base.GetMessage("targetFolder");
        bool is64bits = Environment.Is64BitOperatingSystem;
        /// <summary>
        /// Hint texts set by SetComponentMessages and shown in label1 while the matching row is
        /// hovered or being installed.
        /// </summary>
        string chrome;
        string visual;
        string winRar;
        string sqlCe;
        /// <summary>
        /// Default hint, restored when the pointer moves over the bare form.
        /// </summary>
        string hintIntro;

        private IContainer components;
        private Label lblTitle;
        private Label label1;
        private Panel pnlHint;
        private Label lblVisual;
        private Label lblSqlCe;
        private Label lblWinrar;
        private ProcesBtn btnInstall;
        private ExitBtn btnExit;
        private Panel pnlButtons;
        private Label lbVisual;
        private Label lbWinrar;
        private Label lbSqlCe;
        private Label lbChrome;
        private Label lblStatus;
        private CheckBox chkWinRar;

        /// <summary>
        /// SetComponentMessages must run before the hover handlers fire, or the hint fields are
        /// still null.
        /// </summary>
        public OkruzenjeSetup()
        {
            InitializeComponent();
            SetComponentMessages();

            hintIntro = Base.GetMessage("hintIntro");
            label1.Text = hintIntro;
        }

        /// <summary>
        /// Shows the dialog modally. ExitBtn carries DialogResult.Cancel, so that is the usual
        /// result.
        /// </summary>
        [STAThread]
        public static DialogResult Run()
        {
            return new OkruzenjeSetup().ShowDialog();
        }

        /// <summary>
        /// Everything here runs on the UI thread, so the dialog stays unresponsive while any
        /// download or installer runs.
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(targetFolder))
            {
                Directory.CreateDirectory(targetFolder);
            }

            // Each Install method returns true on every path it returns by, so a row's check mark
            // shows once its step finishes. An exception stops the remaining steps and the folder
            // cleanup.
            lbChrome.Visible = InstallChrome();
            lbVisual.Visible = InstallVisual();
            lbSqlCe.Visible = InstallSql();
            if (chkWinRar.Checked)
            {
                lbWinrar.Visible = InstallWinrar();
            }
            // Non-recursive delete, which only succeeds on an empty folder. That holds because
            // each Install method deletes its own downloaded installer.
            Directory.Delete(targetFolder);
            btnExit.Focus();
        }

        /// <summary>
        /// Skips the install when the registry value read below is at least 461808. Otherwise it
        /// downloads the installer, runs it with the silent switch, then deletes it.
        /// </summary>
        private bool InstallChrome()
        {
            string path = Base.GetMessage("keyChrome");

            RegistryKey WOW6432 = Registry.LocalMachine.OpenSubKey(path);
            // A missing key or value leaves value null, which sends the code to the install path.
            object value = WOW6432 != null ? WOW6432.GetValue(Base.GetMessage("chrome")) : null;
            WOW6432?.Close();

            // Convert.ToInt32 throws if the stored value is not numeric. For example, a stored
            // 461808 passes the check and 461807 triggers an install.
            if (WOW6432 != null && value != null && Convert.ToInt32(value) >= 461808)
            {
                lblStatus.Text = Base.GetMessage("installed");
                return true;
            }

            string file = Base.GetMessage("chromeStandaloneEnterpriseInstaller");

            label1.Text = chrome;
            lblStatus.Text = Base.GetMessage("info1") + targetFolder + Base.GetMessage("info2");
            Download(file);
            lblStatus.Text = Base.GetMessage("install");
            // Refresh repaints now, because the blocking WaitForExit below would otherwise keep
            // the new status text from appearing.
            Refresh();

            string ChromeInstaller = targetFolder + file;
            using (Process setup = Process.Start(ChromeInstaller, Base.GetMessage("silentCommand")))
            {
                setup.WaitForExit();
            }
            File.Delete(ChromeInstaller);

            lblStatus.Text = Base.GetMessage("done");
            Refresh();
            return true;
        }

        /// <summary>
        /// Compares the registry release string for exact equality with the configured value. Any
        /// other release, higher or lower, triggers a download and silent install.
        /// </summary>
        private bool InstallVisual()
        {
            string path = Base.GetMessage("keyNetFramework");
            RegistryKey NetFx = Registry.LocalMachine.OpenSubKey(path);

            string release = null;
            if (NetFx != null)
            {
                // The null-conditional handles a missing value, leaving release null and forcing
                // the install.
                release = NetFx.GetValue(Base.GetMessage("release"))?.ToString();
                NetFx.Close();
            }

            if (NetFx != null && release != null && release == Base.GetMessage("WinVersion"))
            {
                lblVisual.Text = Base.GetMessage("nepotrebno");
                return true;
            }

            string file = Base.GetMessage("fileNetFramework");

            label1.Text = visual;
            lblVisual.Text = Base.GetMessage("info1") + targetFolder + Base.GetMessage("info2");
            Download(file);
            lblVisual.Text = Base.GetMessage("install");

            string NetInstaller = targetFolder + file;
            using (Process setup = Process.Start(NetInstaller, Base.GetMessage("silentNetFramework")))
            {
                setup.WaitForExit();
            }
            File.Delete(NetInstaller);
            lblVisual.Text = Base.GetMessage("done");
            Refresh();
            return true;
        }

        /// <summary>
        /// Treats the install as done when the file's version string exactly matches the configured
        /// one.
        /// </summary>
        private bool InstallSql()
        {
            string file = Base.GetMessage("fileSqlCeDirectory");
            try
            {
                // GetVersionInfo throws for a missing file. The empty catch turns that into a
                // normal install.
                if (FileVersionInfo.GetVersionInfo(file).FileVersion == Base.GetMessage("sqlVersion"))
                {
                    lblSqlCe.Text = Base.GetMessage("nepotrebno");
                    return true;
                }
            }
            catch
            {
                //do nothing
            }

            string installer = Base.GetMessage("fileSqlCe64");

            label1.Text = sqlCe;
            lblSqlCe.Text = Base.GetMessage("info1") + targetFolder + Base.GetMessage("info2");
            Download(installer);
            lblSqlCe.Text = Base.GetMessage("install");

            string SqlInstaller = targetFolder + installer;
            using (Process setup = Process.Start(SqlInstaller, Base.GetMessage("silentCommand")))
            {
                setup.WaitForExit();
            }
            File.Delete(SqlInstaller);
            lblSqlCe.Text = Base.GetMessage("done");

            return true;
        }

        /// <summary>
        /// Compares five characters of the file version, starting at index 11, with the configured
        /// value. For "abcdefghijk12345", that slice is "12345".
        /// </summary>
        private bool InstallWinrar()
        {
            string file = Base.GetMessage("fileWinrarDirectory");

            try
            {
                // A FileVersion shorter than 16 characters, or a null one, throws inside the try.
                // Either way the code falls through to the install.
                if (FileVersionInfo.GetVersionInfo(file).FileVersion.Substring(11, 5) == Base.GetMessage("winRarVersion"))
                {
                    lblWinrar.Text = Base.GetMessage("nepotrebno");
                    return true;
                }
            }
            catch
            {
                //do nothing
            }

            string installer = Base.GetMessage("fileWinrar64");

            label1.Text = winRar;
            lblWinrar.Text = Base.GetMessage("info1") + targetFolder + Base.GetMessage("info2");
            Download(installer);
            lblWinrar.Text = Base.GetMessage("install");

            string RarInstaller = targetFolder + installer;
            using (Process setup = Process.Start(RarInstaller, Base.GetMessage("silentCommand")))
            {
                setup.WaitForExit();
            }
            File.Delete(RarInstaller);
            lblWinrar.Text = Base.GetMessage("done");

            return true;
        }

        /// <summary>
        /// Builds the URL from the configured base plus the file name, and saves the file under the
        /// same name in targetFolder. The call is synchronous, and a network failure propagates to
        /// btnInstall_Click.
        /// </summary>
        private void Download(string fileName)
        {
            string uri = Base.GetMessage("downloadOkru") + fileName;
            string fullPath = targetFolder + fileName;

            using (WebClient webClient = new WebClient())
            {
                webClient.DownloadFile(uri, fullPath);
            }
        }

        /// <summary>
        /// Caches the hint texts shown by the hover handlers and the Install methods.
        /// </summary>
        private void SetComponentMessages()
        {
            chrome = Base.GetMessage("chrome");
            visual = Base.GetMessage("visual");
            winRar = Base.GetMessage("winRar");
            sqlCe = Base.GetMessage("sqlCe");
        }

        /// <summary>
        /// Wired to lblStatus, the Chrome row's text label.
        /// </summary>
        private void lblChrome_MouseMove(object sender, MouseEventArgs e)
        {
            label1.Text = chrome;
        }

        private void lblVisual_MouseMove(object sender, MouseEventArgs e)
        {
            label1.Text = visual;
        }

        private void lblSqlCe_MouseMove(object sender, MouseEventArgs e)
        {
            label1.Text = sqlCe;
        }

        private void lblWinrar_MouseMove(object sender, MouseEventArgs e)
        {
            label1.Text = winRar;
        }

        private void OkruzenjeSetup_MouseMove(object sender, MouseEventArgs e)
        {
            label1.Text = hintIntro;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Every control's name and text come from Base.GetMessage keys. The red
        /// check-mark labels (lbChrome, lbVisual, lbSqlCe, lbWinrar) start hidden until
        /// btnInstall_Click sets them. The pnlButtons background image comes from this form's
        /// resources, and btnExit is also the CancelButton, so Escape closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OkruzenjeSetup));
            lblTitle = new Label();
            label1 = new Label();
            pnlHint = new Panel();
            lblVisual = new Label();
            lblSqlCe = new Label();
            lblWinrar = new Label();
            btnInstall = new ProcesBtn();
            btnExit = new ExitBtn();
            lbVisual = new Label();
            pnlButtons = new Panel();
            lbWinrar = new Label();
            lbSqlCe = new Label();
            lbChrome = new Label();
            lblStatus = new Label();
            chkWinRar = new CheckBox();
            pnlHint.SuspendLayout();
            pnlButtons.SuspendLayout();
            SuspendLayout();

            lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblTitle.BackColor = Color.Yellow;
            lblTitle.Font = new Font(Base.GetMessage("fontName"), 24F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point);
            lblTitle.ForeColor = Color.Black;
            lblTitle.Location = new Point(0, 0);
            lblTitle.Margin = new Padding(0);
            lblTitle.Name = Base.GetMessage("nameLblTitle");
            lblTitle.Size = new Size(480, 70);
            lblTitle.TabIndex = 0;
            lblTitle.Text = Base.GetMessage("title");
            lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label1.Font = new Font(Base.GetMessage("fontName"), 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            label1.Location = new Point(15, 8);
            label1.Name = Base.GetMessage("nameLabel1");
            label1.Size = new Size(461, 60);
            label1.TabIndex = 2;
            label1.Text = Base.GetMessage("label1");
            label1.TextAlign = ContentAlignment.MiddleLeft;

            pnlHint.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlHint.BackColor = SystemColors.Info;
            pnlHint.Controls.Add(label1);
            pnlHint.Location = new Point(0, 282);
            pnlHint.Name = Base.GetMessage("namePnlHint");
            pnlHint.Size = new Size(480, 75);
            pnlHint.TabIndex = 3;

            lblVisual.BackColor = SystemColors.ControlLight;
            lblVisual.Location = new Point(41, 131);
            lblVisual.Name = Base.GetMessage("nameLblVisual");
            lblVisual.Size = new Size(275, 25);
            lblVisual.TabIndex = 4;
            lblVisual.Text = Base.GetMessage("lblVisual");
            lblVisual.TextAlign = ContentAlignment.MiddleLeft;
            lblVisual.MouseMove += new MouseEventHandler(lblVisual_MouseMove);

            lblSqlCe.BackColor = SystemColors.ControlLight;
            lblSqlCe.Location = new Point(41, 171);
            lblSqlCe.Name = Base.GetMessage("nameLblSqlCe");
            lblSqlCe.Size = new Size(275, 25);
            lblSqlCe.TabIndex = 5;
            lblSqlCe.Text = Base.GetMessage("lblSqlCe");
            lblSqlCe.TextAlign = ContentAlignment.MiddleLeft;
            lblSqlCe.MouseMove += new MouseEventHandler(lblSqlCe_MouseMove);

            lblWinrar.BackColor = SystemColors.ControlLight;
            lblWinrar.ImageAlign = ContentAlignment.MiddleLeft;
            lblWinrar.Location = new Point(41, 238);
            lblWinrar.Name = Base.GetMessage("nameLblWinrar");
            lblWinrar.Size = new Size(275, 25);
            lblWinrar.TabIndex = 6;
            lblWinrar.Text = Base.GetMessage("lblWinrar");
            lblWinrar.TextAlign = ContentAlignment.MiddleLeft;
            lblWinrar.MouseMove += new MouseEventHandler(lblWinrar_MouseMove);

            btnInstall.BackColor = Color.Transparent;
            btnInstall.ButtonColor = 0;
            btnInstall.ButtonSize = 1;
            btnInstall.DialogResult = DialogResult.None;
            btnInstall.Font = new Font(Base.GetMessage("fontName"), 12F, FontStyle.Regular, GraphicsUnit.Point);
            btnInstall.ForeColor = Color.Black;
            btnInstall.Location = new Point(17, 126);
            btnInstall.Name = Base.GetMessage("nameBtnInstall");
            btnInstall.Size = new Size(100, 25);
            btnInstall.TabIndex = 10;
            btnInstall.Text = Base.GetMessage("btnInstall");
            btnInstall.Click += new EventHandler(btnInstall_Click);

            btnExit.BackColor = Color.Transparent;
            btnExit.ButtonColor = 0;
            btnExit.ButtonSize = 1;
            btnExit.DialogResult = DialogResult.Cancel;
            btnExit.Font = new Font(Base.GetMessage("fontName"), 12F, FontStyle.Regular, GraphicsUnit.Point);
            btnExit.ForeColor = Color.Black;
            btnExit.Location = new Point(17, 164);
            btnExit.Name = Base.GetMessage("nameBtnExit");
            btnExit.Size = new Size(100, 25);
            btnExit.TabIndex = 11;
            btnExit.Text = Base.GetMessage("exit");
            btnExit.Click += new EventHandler(btnExit_Click);

            lbVisual.BackgroundImageLayout = ImageLayout.Stretch;
            lbVisual.Font = new Font(Base.GetMessage("fontName"), 18F, FontStyle.Bold, GraphicsUnit.Point);
            lbVisual.ForeColor = Color.Red;
            lbVisual.Location = new Point(12, 129);
            lbVisual.Margin = new Padding(0);
            lbVisual.Name = Base.GetMessage("nameLbVisual");
            lbVisual.Size = new Size(25, 25);
            lbVisual.TabIndex = 13;
            lbVisual.Text = Base.GetMessage("checkMark");
            lbVisual.TextAlign = ContentAlignment.MiddleCenter;
            lbVisual.Visible = false;

            pnlButtons.BackColor = Color.Transparent;
            pnlButtons.BackgroundImage = (Image)resources.GetObject(Base.GetMessage("pnlButtonsBackgroundImage"));
            pnlButtons.BackgroundImageLayout = ImageLayout.Stretch;
            pnlButtons.Controls.Add(btnInstall);
            pnlButtons.Controls.Add(btnExit);
            pnlButtons.Location = new Point(339, 72);
            pnlButtons.Name = Base.GetMessage("namePnlButtons");
            pnlButtons.Size = new Size(131, 210);
            pnlButtons.TabIndex = 12;

            lbWinrar.BackgroundImageLayout = ImageLayout.Stretch;
            lbWinrar.Font = new Font(Base.GetMessage("fontName"), 18F, FontStyle.Bold, GraphicsUnit.Point);
            lbWinrar.ForeColor = Color.Red;
            lbWinrar.Location = new Point(12, 236);
            lbWinrar.Margin = new Padding(0);
            lbWinrar.Name = Base.GetMessage("nameLbWinrar");
            lbWinrar.Size = new Size(25, 25);
            lbWinrar.TabIndex = 14;
            lbWinrar.Text = Base.GetMessage("checkMark");
            lbWinrar.TextAlign = ContentAlignment.MiddleCenter;
            lbWinrar.Visible = false;

            lbSqlCe.BackgroundImageLayout = ImageLayout.Stretch;
            lbSqlCe.Font = new Font(Base.GetMessage("fontName"), 18F, FontStyle.Bold, GraphicsUnit.Point);
            lbSqlCe.ForeColor = Color.Red;
            lbSqlCe.Location = new Point(12, 169);
            lbSqlCe.Margin = new Padding(0);
            lbSqlCe.Name = Base.GetMessage("nameLbSqlCe");
            lbSqlCe.Size = new Size(25, 25);
            lbSqlCe.TabIndex = 15;
            lbSqlCe.Text = Base.GetMessage("checkMark");
            lbSqlCe.TextAlign = ContentAlignment.MiddleCenter;
            lbSqlCe.Visible = false;

            lbChrome.BackgroundImageLayout = ImageLayout.Stretch;
            lbChrome.Font = new Font(Base.GetMessage("fontName"), 18F, FontStyle.Bold, GraphicsUnit.Point);
            lbChrome.ForeColor = Color.Red;
            lbChrome.Location = new Point(12, 89);
            lbChrome.Margin = new Padding(0);
            lbChrome.Name = Base.GetMessage("nameLbChrome");
            lbChrome.Size = new Size(25, 25);
            lbChrome.TabIndex = 17;
            lbChrome.Text = Base.GetMessage("checkMark");
            lbChrome.TextAlign = ContentAlignment.MiddleCenter;
            lbChrome.Visible = false;

            lblStatus.BackColor = SystemColors.ControlLight;
            lblStatus.Location = new Point(41, 91);
            lblStatus.Name = Base.GetMessage("nameLblStatus");
            lblStatus.Size = new Size(275, 25);
            lblStatus.TabIndex = 16;
            lblStatus.Text = Base.GetMessage("lblStatus");
            lblStatus.TextAlign = ContentAlignment.MiddleLeft;
            lblStatus.MouseMove += new MouseEventHandler(lblChrome_MouseMove);

            chkWinRar.AutoSize = true;
            chkWinRar.Font = new Font(Base.GetMessage("fontName"), 8.25F, FontStyle.Italic, GraphicsUnit.Point);
            chkWinRar.Location = new Point(26, 213);
            chkWinRar.Name = Base.GetMessage("nameChkWinRar");
            chkWinRar.Size = new Size(242, 18);
            chkWinRar.TabIndex = 21;
            chkWinRar.Text = Base.GetMessage("chkWinRar");
            chkWinRar.UseVisualStyleBackColor = true;

            AutoScaleDimensions = new SizeF(9F, 19F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnExit;
            ClientSize = new Size(480, 357);
            Controls.Add(chkWinRar);
            Controls.Add(lbChrome);
            Controls.Add(lblStatus);
            Controls.Add(lbSqlCe);
            Controls.Add(lbWinrar);
            Controls.Add(lbVisual);
            Controls.Add(pnlButtons);
            Controls.Add(lblWinrar);
            Controls.Add(lblSqlCe);
            Controls.Add(lblVisual);
            Controls.Add(pnlHint);
            Controls.Add(lblTitle);
            Font = new Font(Base.GetMessage("fontName"), 12F, FontStyle.Regular, GraphicsUnit.Point);
            Margin = new Padding(4);
            Name = Base.GetMessage("nameForm");
            Text = Base.GetMessage("formTitle");
            MouseMove += new MouseEventHandler(OkruzenjeSetup_MouseMove);
            pnlHint.ResumeLayout(false);
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Owner-drawn button that implements IButtonControl. It paints a rounded gradient chosen by
    /// the mouse and focus state, draws an icon from ButtonImg, and on click copies its
    /// DialogResult to the parent form.
    /// </summary>
    public class MyButton : Control, IButtonControl
    {
        /// <summary>
        /// Picks the gradient start colour in OnPaint: colorL2 at rest, colorL1 when hovered or
        /// focused, colorD2 while pressed.
        /// </summary>
        private MouseState MouseCurrentState;
        /// <summary>
        /// Rebuilt on every paint so the outline follows the current size. The previous path is
        /// disposed first.
        /// </summary>
        private RoundedRectangleF Rrect;

        private Color colorL1;
        private Color colorL2;
        private Color colorD2;
        private Color colorDark;

        private DialogResult dialog;

        /// <summary>
        /// Holds two images filled by FillImageList: index 0 for normal, index 1 for pressed.
        /// ImageIndex switches between them on mouse down and up.
        /// </summary>
        protected ImageList ButtonImg;
        protected int ImageIndex;
        /// <summary>
        /// Destination of the icon, inset from the top-left corner.
        /// </summary>
        private Rectangle rect;

        private int cornerRadius = 7;

        private int whichColor;
        private int buttonSize;

        private bool isDefault = true;
        private bool IfBorder = true;
        private int borderSize = 2;

        public MyButton()
        {
            ButtonImg = new ImageList() { ImageSize = new Size(18, 18) };
            Size = new Size(120, 30);
            rect = new Rectangle(6, 6, 18, 18);
            Font = new Font(Base.GetMessage("fontName"), 12, FontStyle.Regular, GraphicsUnit.Point, 238);
            colorDark = Color.FromArgb(107, 189, 189);
            colorL1 = Color.FromArgb(100, 200, 255);
            colorL2 = Color.FromArgb(220, 250, 255);
            colorD2 = Color.FromArgb(160, 225, 255);
            Rrect = new RoundedRectangleF(Width, Height, cornerRadius, 0, 0);
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            BackColor = Color.Transparent;
            ForeColor = Color.Black;
            MouseCurrentState = MouseState.Leave;
        }

        /// <summary>
        /// A value of 1 switches to the alternate palette. Any other value leaves the current
        /// colours unchanged.
        /// </summary>
        public int ButtonColor
        {
            get { return whichColor; }
            set
            {
                whichColor = value;
                if (whichColor == 1)
                {
                    colorDark = Color.FromArgb(255, 200, 100);
                    colorL1 = Color.FromArgb(255, 235, 0);
                    colorL2 = Color.FromArgb(255, 250, 205);
                    colorD2 = Color.FromArgb(255, 232, 102);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// A value of 1 applies the compact layout: 100×25 size, radius 6, icon at (4,4). Any other
        /// value changes nothing.
        /// </summary>
        public int ButtonSize
        {
            get { return buttonSize; }
            set
            {
                buttonSize = value;
                if (buttonSize == 1)
                {
                    cornerRadius = 6;
                    Size = new Size(100, 25);
                    rect = new Rectangle(4, 4, 18, 18);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Adds the normal image, then the pressed one (Name plus "_.gif"), so their indexes match
        /// ImageIndex 0 and 1.
        /// </summary>
        protected void FillImageList(string Name)
        {
            ButtonImg.Images.Add(Udf.GetImageFromResx(Name + ".gif"));
            ButtonImg.Images.Add(Udf.GetImageFromResx(Name + "_.gif"));
        }

        /// <summary>
        /// ButtonImg must already hold an image at ImageIndex, which is why subclasses call
        /// FillImageList in their constructors.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Rrect.Path.Dispose();
            Rrect = new RoundedRectangleF(Width, Height, cornerRadius, 0, 0);

            e.Graphics.FillRectangle(Brushes.Transparent, ClientRectangle);
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            if (Enabled)
            {
                if (MouseCurrentState == MouseState.Leave)
                {
                    // An angle of 90 runs the gradient from the state colour at the top to white
                    // at the bottom.
                    using (var lgb = new System.Drawing.Drawing2D.LinearGradientBrush(rect, colorL2, Color.White, 90F))
                    {
                        e.Graphics.FillPath(lgb, Rrect.Path);
                    }
                }
                else if (MouseCurrentState == MouseState.Enter)
                {
                    using (var lgb = new System.Drawing.Drawing2D.LinearGradientBrush(rect, colorL1, Color.White, 90F))
                    {
                        e.Graphics.FillPath(lgb, Rrect.Path);
                    }
                }
                else if (MouseCurrentState == MouseState.Down)
                {
                    using (var lgb = new System.Drawing.Drawing2D.LinearGradientBrush(rect, colorD2, Color.White, 90F))
                    {
                        e.Graphics.FillPath(lgb, Rrect.Path);
                    }

                    using (Pen p = new Pen(colorDark))
                    {
                        // A pressed shadow made of three arcs on an ellipse twice the button's
                        // width. Each starts at the ellipse's left midpoint and sweeps clockwise
                        // upward. For Height 25, the starting points are at y 12.5, 8.5 and 4.5.
                        e.Graphics.DrawArc(p, new Rectangle(1, 0, Width * 2, Height), 180, 60);
                        e.Graphics.DrawArc(p, new Rectangle(1, -1, Width * 2, Height - 6), 180, 25);
                        e.Graphics.DrawArc(p, new Rectangle(1, -2, Width * 2, Height - 12), 180, 25);
                    }
                }

                if (IfBorder)
                {
                    using (var p = new Pen(colorDark, borderSize))
                    {
                        // A separate path is built for the border and disposed here; Rrect keeps
                        // its own path.
                        using (var path = new RoundedRectangleF(Width, Height, cornerRadius, 0, 0).Path)
                        {
                            e.Graphics.DrawPath(p, path);
                        }
                    }
                }
            }
            else
            {
                Color colorDisabled = Color.FromArgb(210, 210, 210);
                using (var lgb = new System.Drawing.Drawing2D.LinearGradientBrush(rect, colorDisabled, Color.White, 90F))
                {
                    e.Graphics.FillPath(lgb, Rrect.Path);
                    using (var p = new Pen(colorDark, borderSize))
                    {
                        e.Graphics.DrawPath(p, Rrect.Path);
                    }
                }
            }

            // The class-level rect is used here, not the local full-size one above.
            e.Graphics.DrawImage(ButtonImg.Images[ImageIndex], this.rect);

            using (StringFormat fmt = new StringFormat())
            {
                fmt.LineAlignment = StringAlignment.Center;
                fmt.Alignment = StringAlignment.Center;

                using (Brush brush = new SolidBrush(ForeColor))
                {
                    // The layout box is shifted 10 pixels right but keeps the full width, so
                    // centred text sits 5 pixels right of centre. For Width 100, the box spans
                    // 10–110 with its centre at 60.
                    e.Graphics.DrawString(Text, Font, brush,
                        new Rectangle(ClientRectangle.X + 10, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height),
                        fmt);
                }
            }
            base.OnPaint(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                return;
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Right-button clicks return early, so neither the form's DialogResult nor Click is set or
        /// raised. On a modal form, a non-None dialog value closes it.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (e is MouseEventArgs)
            {
                if (((MouseEventArgs)e).Button == MouseButtons.Right)
                    return;
                Focus();
            }

            Form f = FindForm();
            if (f != null)
            {
                f.DialogResult = dialog;
            }
            base.OnClick(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnResize(EventArgs e)
        {
            Invalidate();
            base.OnResize(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            MouseCurrentState = MouseState.Enter;
            base.OnMouseEnter(e);
            Invalidate();
        }

        /// <summary>
        /// Space goes through OnClick with KeyPressEventArgs, which skips the mouse-only focus and
        /// right-button checks.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                OnClick(e);
            }
            base.OnKeyPress(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // While the button has focus, it keeps the highlighted look after the pointer leaves.
            if (Focused)
                return;
            MouseCurrentState = MouseState.Leave;
            base.OnMouseLeave(e);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Releasing capture sends later mouse events to whatever control is under the pointer.
            Capture = false;
            MouseCurrentState = MouseState.Down;
            base.OnMouseDown(e);
            ImageIndex = 1;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A press ends in the hovered look unless the pointer had already been marked as left.
            if (MouseCurrentState != MouseState.Leave)
                MouseCurrentState = MouseState.Enter;
            base.OnMouseUp(e);
            ImageIndex = 0;
            Invalidate();
        }

        protected override void OnEnter(EventArgs e)
        {
            if (MouseCurrentState != MouseState.Enter)
                MouseCurrentState = MouseState.Enter;
            base.OnEnter(e);
            Invalidate();
        }

        protected override void OnLeave(EventArgs e)
        {
            if (MouseCurrentState != MouseState.Leave)
                MouseCurrentState = MouseState.Leave;
            base.OnLeave(e);
            Invalidate();
        }

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Undefined enum values are silently ignored, keeping the previous result.
        /// </summary>
        public DialogResult DialogResult
        {
            get { return dialog; }
            set
            {
                if (Enum.IsDefined(typeof(DialogResult), value))
                    dialog = value;
            }
        }

        public void NotifyDefault(bool value)
        {
            if (isDefault != value)
                isDefault = value;
        }

        /// <summary>
        /// Does nothing when the control cannot be selected, for example when it is disabled or
        /// hidden.
        /// </summary>
        public void PerformClick()
        {
            if (CanSelect)
                OnClick(EventArgs.Empty);
        }
    }

    /// <summary>
    /// Builds a closed rounded-rectangle GraphicsPath from four corner arcs. The caller owns the
    /// path and must dispose it.
    /// </summary>
    public class RoundedRectangleF
    {
        private System.Drawing.Drawing2D.GraphicsPath _mPath;
        private float _mX;
        private float _mY;
        private float _mWidth;
        private float _mHeight;
        private float _mSize;

        public RoundedRectangleF(float width, float height, float radius, float x = 0, float y = 0)
        {
            _mX = x;
            _mY = y;
            _mWidth = width;
            _mHeight = height;
            // Each corner arc sits in a square whose side is twice the radius.
            _mSize = 2 * radius;

            _mPath = new System.Drawing.Drawing2D.GraphicsPath();
            RectangleF C1 = new RectangleF(x, y, _mSize, _mSize);
            // The right and bottom corners use width and height as absolute coordinates, less 1 to
            // stay inside the control. With width 100, height 25 and radius 6, the squares are at
            // x 0 or 87 and y 0 or 12.
            RectangleF C2 = new RectangleF(width - _mSize - 1, y, _mSize, _mSize);
            RectangleF C3 = new RectangleF(x, height - _mSize - 1, _mSize, _mSize);
            RectangleF C4 = new RectangleF(width - _mSize - 1, height - _mSize - 1, _mSize, _mSize);
            // The arcs are added clockwise from the top-left. CloseAllFigures then joins them with
            // straight edges.
            _mPath.AddArc(C1, 180, 90);
            _mPath.AddArc(C2, 270, 90);
            _mPath.AddArc(C4, 0, 90);
            _mPath.AddArc(C3, 90, 90);
            _mPath.CloseAllFigures();
        }

        public System.Drawing.Drawing2D.GraphicsPath Path { get { return _mPath; } }
    }

    /// <summary>
    /// InitializeComponent may overwrite the Text and DialogResult set here.
    /// </summary>
    public class ExitBtn : MyButton
    {
        public ExitBtn()
        {
            Text = Base.GetMessage("exit");
            FillImageList("exit");
            DialogResult = DialogResult.Cancel;
        }
    }

    public class ProcesBtn : MyButton
    {
        public ProcesBtn()
        {
            FillImageList("Install");
            Text = Base.GetMessage("fim");
        }
    }

    public class Udf
    {

        public static Image GetImageFromResx(string imgName)
        {
            // A new ResourceManager is created on every call. A missing name yields null from
            // GetObject, and any exception also returns null.
            ResourceManager rm = new ResourceManager(Base.GetMessage("ImageResourceName"), Assembly.GetExecutingAssembly());
            try
            {
                return (Image)rm.GetObject(imgName);
            }
            catch
            {
                return null;
            }
        }//end method
    }//end class
}

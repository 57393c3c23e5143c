/*
 * Starts the Windows Forms application on a single-threaded apartment thread and runs frmMain as
 * its main form until that form closes. A borderless splash form of fixed size shows one image
 * loaded through AppCtrl.ResImg.
 */
using System;
using System.Windows.Forms;

namespace InnovativeTechnologies
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or SetCompatibleTextRenderingDefault throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }

    public class SplashScreen:Form
    {
        System.ComponentModel.IContainer components;
        private PictureBox pictureBox1;

        public SplashScreen ()
		{
		    InitializeComponent();
			
            System.Drawing.Image img = AppCtrl.ResImg("innovativetechnologiesgame");
           	
            // Minimum, maximum and actual size all equal the image size, so the form cannot be
            // resized away from its picture.
            this.MaximumSize = img.Size;
            this.MinimumSize = img.Size;
            this.Size = img.Size;
		    pictureBox1.Image = img;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
	        this.pictureBox1 = new System.Windows.Forms.PictureBox();
	        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
	        this.SuspendLayout();
	        
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
	        this.pictureBox1.Name = "pictureBox1";
	        this.pictureBox1.TabStop = false;
	        resources.ApplyResources(this, "$this");
	        
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    	this.ControlBox = false;
	        this.Controls.Add(this.pictureBox1);
	        this.DoubleBuffered = true;
	        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
	        this.MaximizeBox = false;
	        this.MinimizeBox = false;
	        this.Name = "SplashScreen";
	        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();  
	        this.ResumeLayout(false);

        }
    }
}

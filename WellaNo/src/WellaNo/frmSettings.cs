/*
 * Shows and edits viewer settings: which file and folder attributes to list, the hardware button
 * to operation mapping and the layout and click behaviour of the two panes. The constructor builds
 * the controls, reads button names from the registry, then loads a binary settings file next to
 * the executable or falls back to defaults. frmSettings_Load copies the fields onto the controls.
 * miOk_Click copies the controls and the working button array back into the fields. SaveSettings
 * writes the same values to disk in a fixed order. Some options live only in controls, and the
 * properties read them directly.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace WellaNo
{
    /// <summary>
    /// Settings dialog. Folder views, button mapping and pane options are edited on controls and in
    /// working copies. Callers read the public fields and properties after the dialog closes with
    /// OK.
    /// </summary>
    public class frmSettings : System.Windows.Forms.Form
    {
        #region Windows Form Designers generierter Code

        /// <summary>
        /// Builds three tabs whose radio pairs sit in separate panels, so upper and lower pane
        /// choices are independent. The cbOperations item order defines the numbers stored in
        /// hwButtons and in the file. The four placeholder rows in lvButtonsView are replaced by
        /// GetHardwareButtons. It runs only through the InitControls guard.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpViewFilesFolders = new System.Windows.Forms.TabPage();
            this.pTabFirst = new System.Windows.Forms.Panel();
            this.cbFilenameExtension = new System.Windows.Forms.CheckBox();
            this.cbFiles_Hidden = new System.Windows.Forms.CheckBox();
            this.cbDir_Size = new System.Windows.Forms.CheckBox();
            this.lDetails = new System.Windows.Forms.Label();
            this.lAttributes = new System.Windows.Forms.Label();
            this.cbDir_Archive = new System.Windows.Forms.CheckBox();
            this.cbDir_Temp = new System.Windows.Forms.CheckBox();
            this.cbDir_Hidden = new System.Windows.Forms.CheckBox();
            this.cbDir_System = new System.Windows.Forms.CheckBox();
            this.lDirectories = new System.Windows.Forms.Label();
            this.cbFiles_Archive = new System.Windows.Forms.CheckBox();
            this.cbFiles_Temp = new System.Windows.Forms.CheckBox();
            this.cbFiles_System = new System.Windows.Forms.CheckBox();
            this.lFiles = new System.Windows.Forms.Label();
            this.tpHwButtons = new System.Windows.Forms.TabPage();
            this.pTabSecond = new System.Windows.Forms.Panel();
            this.cbHardwareBtnsEnabled = new System.Windows.Forms.CheckBox();
            this.cbOperations = new System.Windows.Forms.ComboBox();
            this.lAssignOperation = new System.Windows.Forms.Label();
            this.lvButtonsView = new System.Windows.Forms.ListView();
            this.chButton = new System.Windows.Forms.ColumnHeader();
            this.chOperation = new System.Windows.Forms.ColumnHeader();
            this.lChooseButton = new System.Windows.Forms.Label();
            this.tpBrowser = new System.Windows.Forms.TabPage();
            this.pTabThird = new System.Windows.Forms.Panel();
            this.pIALower = new System.Windows.Forms.Panel();
            this.rbLower_DoubleClick = new System.Windows.Forms.RadioButton();
            this.rbLower_OneClick = new System.Windows.Forms.RadioButton();
            this.pIAUpper = new System.Windows.Forms.Panel();
            this.rbUpper_DoubleClick = new System.Windows.Forms.RadioButton();
            this.rbUpper_OneClick = new System.Windows.Forms.RadioButton();
            this.pDILower = new System.Windows.Forms.Panel();
            this.rbLower_Details = new System.Windows.Forms.RadioButton();
            this.rbLower_List = new System.Windows.Forms.RadioButton();
            this.pDIUpper = new System.Windows.Forms.Panel();
            this.rbUpper_Details = new System.Windows.Forms.RadioButton();
            this.rbUpper_List = new System.Windows.Forms.RadioButton();
            this.lItemActivation = new System.Windows.Forms.Label();
            this.lActLower = new System.Windows.Forms.Label();
            this.lActUpper = new System.Windows.Forms.Label();
            this.lDisplayingItems = new System.Windows.Forms.Label();
            this.lLowerWindow = new System.Windows.Forms.Label();
            this.lUpperWindow = new System.Windows.Forms.Label();
            this.cbOneTwoWindow = new System.Windows.Forms.CheckBox();
            this.mm = new System.Windows.Forms.MainMenu();
            this.miOk = new System.Windows.Forms.MenuItem();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.tabControl.SuspendLayout();
            this.tpViewFilesFolders.SuspendLayout();
            this.pTabFirst.SuspendLayout();
            this.tpHwButtons.SuspendLayout();
            this.pTabSecond.SuspendLayout();
            this.tpBrowser.SuspendLayout();
            this.pTabThird.SuspendLayout();
            this.pIALower.SuspendLayout();
            this.pIAUpper.SuspendLayout();
            this.pDILower.SuspendLayout();
            this.pDIUpper.SuspendLayout();
            this.SuspendLayout();
            // 
			// tabControl
            // 
            this.tabControl.Controls.Add(this.tpViewFilesFolders);
            this.tabControl.Controls.Add(this.tpHwButtons);
            this.tabControl.Controls.Add(this.tpBrowser);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(480, 536);
            this.tabControl.TabIndex = 0;
            // 
            // tpViewFilesFolders
            // 
            this.tpViewFilesFolders.AutoScroll = true;
            this.tpViewFilesFolders.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tpViewFilesFolders.Controls.Add(this.pTabFirst);
            this.tpViewFilesFolders.Location = new System.Drawing.Point(0, 0);
            this.tpViewFilesFolders.Name = "tpViewFilesFolders";
            this.tpViewFilesFolders.Size = new System.Drawing.Size(480, 492);
            this.tpViewFilesFolders.Text = "Files and folders view";
            // 
            // pTabFirst
            // 
            this.pTabFirst.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.pTabFirst.Controls.Add(this.cbFilenameExtension);
            this.pTabFirst.Controls.Add(this.cbFiles_Hidden);
            this.pTabFirst.Controls.Add(this.cbDir_Size);
            this.pTabFirst.Controls.Add(this.lDetails);
            this.pTabFirst.Controls.Add(this.lAttributes);
            this.pTabFirst.Controls.Add(this.cbDir_Archive);
            this.pTabFirst.Controls.Add(this.cbDir_Temp);
            this.pTabFirst.Controls.Add(this.cbDir_Hidden);
            this.pTabFirst.Controls.Add(this.cbDir_System);
            this.pTabFirst.Controls.Add(this.lDirectories);
            this.pTabFirst.Controls.Add(this.cbFiles_Archive);
            this.pTabFirst.Controls.Add(this.cbFiles_Temp);
            this.pTabFirst.Controls.Add(this.cbFiles_System);
            this.pTabFirst.Controls.Add(this.lFiles);
            this.pTabFirst.Location = new System.Drawing.Point(0, 6);
            this.pTabFirst.Name = "pTabFirst";
            this.pTabFirst.Size = new System.Drawing.Size(476, 322);
            // 
            // cbFilenameExtension
            // 
            this.cbFilenameExtension.Checked = true;
            this.cbFilenameExtension.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFilenameExtension.ForeColor = System.Drawing.Color.Black;
            this.cbFilenameExtension.Location = new System.Drawing.Point(6, 284);
            this.cbFilenameExtension.Name = "cbFilenameExtension";
            this.cbFilenameExtension.Size = new System.Drawing.Size(290, 32);
            this.cbFilenameExtension.TabIndex = 27;
            this.cbFilenameExtension.Text = "Filename extension";
            // 
            // cbFiles_Hidden
            // 
            this.cbFiles_Hidden.ForeColor = System.Drawing.Color.Black;
            this.cbFiles_Hidden.Location = new System.Drawing.Point(152, 80);
            this.cbFiles_Hidden.Name = "cbFiles_Hidden";
            this.cbFiles_Hidden.Size = new System.Drawing.Size(134, 30);
            this.cbFiles_Hidden.TabIndex = 19;
            this.cbFiles_Hidden.Text = "Hidden";
            // 
            // cbDir_Size
            // 
            this.cbDir_Size.ForeColor = System.Drawing.Color.Black;
            this.cbDir_Size.Location = new System.Drawing.Point(6, 252);
            this.cbDir_Size.Name = "cbDir_Size";
            this.cbDir_Size.Size = new System.Drawing.Size(396, 30);
            this.cbDir_Size.TabIndex = 26;
            this.cbDir_Size.Text = "Directory size (Details view)";
            // 
            // lDetails
            // 
            this.lDetails.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.lDetails.ForeColor = System.Drawing.Color.Black;
            this.lDetails.Location = new System.Drawing.Point(6, 216);
            this.lDetails.Name = "lDetails";
            this.lDetails.Size = new System.Drawing.Size(100, 30);
            this.lDetails.Text = "Display";
            // 
            // lAttributes
            // 
            this.lAttributes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.lAttributes.ForeColor = System.Drawing.Color.Black;
            this.lAttributes.Location = new System.Drawing.Point(6, 4);
            this.lAttributes.Name = "lAttributes";
            this.lAttributes.Size = new System.Drawing.Size(136, 30);
            this.lAttributes.Text = "Attributes";
            // 
            // cbDir_Archive
            // 
            this.cbDir_Archive.Checked = true;
            this.cbDir_Archive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDir_Archive.ForeColor = System.Drawing.Color.Black;
            this.cbDir_Archive.Location = new System.Drawing.Point(152, 140);
            this.cbDir_Archive.Name = "cbDir_Archive";
            this.cbDir_Archive.Size = new System.Drawing.Size(140, 30);
            this.cbDir_Archive.TabIndex = 22;
            this.cbDir_Archive.Text = "Archive";
            // 
            // cbDir_Temp
            // 
            this.cbDir_Temp.Checked = true;
            this.cbDir_Temp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDir_Temp.ForeColor = System.Drawing.Color.Black;
            this.cbDir_Temp.Location = new System.Drawing.Point(304, 182);
            this.cbDir_Temp.Name = "cbDir_Temp";
            this.cbDir_Temp.Size = new System.Drawing.Size(162, 32);
            this.cbDir_Temp.TabIndex = 25;
            this.cbDir_Temp.Text = "Read only";
            // 
            // cbDir_Hidden
            // 
            this.cbDir_Hidden.ForeColor = System.Drawing.Color.Black;
            this.cbDir_Hidden.Location = new System.Drawing.Point(152, 184);
            this.cbDir_Hidden.Name = "cbDir_Hidden";
            this.cbDir_Hidden.Size = new System.Drawing.Size(136, 30);
            this.cbDir_Hidden.TabIndex = 23;
            this.cbDir_Hidden.Text = "Hidden";
            // 
            // cbDir_System
            // 
            this.cbDir_System.ForeColor = System.Drawing.Color.Black;
            this.cbDir_System.Location = new System.Drawing.Point(304, 140);
            this.cbDir_System.Name = "cbDir_System";
            this.cbDir_System.Size = new System.Drawing.Size(140, 30);
            this.cbDir_System.TabIndex = 24;
            this.cbDir_System.Text = "System";
            // 
            // lDirectories
            // 
            this.lDirectories.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lDirectories.ForeColor = System.Drawing.Color.Navy;
            this.lDirectories.Location = new System.Drawing.Point(6, 140);
            this.lDirectories.Name = "lDirectories";
            this.lDirectories.Size = new System.Drawing.Size(158, 34);
            this.lDirectories.Text = "Directories:";
            // 
            // cbFiles_Archive
            // 
            this.cbFiles_Archive.Checked = true;
            this.cbFiles_Archive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFiles_Archive.ForeColor = System.Drawing.Color.Black;
            this.cbFiles_Archive.Location = new System.Drawing.Point(152, 38);
            this.cbFiles_Archive.Name = "cbFiles_Archive";
            this.cbFiles_Archive.Size = new System.Drawing.Size(134, 30);
            this.cbFiles_Archive.TabIndex = 18;
            this.cbFiles_Archive.Text = "Archive";
            // 
            // cbFiles_Temp
            // 
            this.cbFiles_Temp.Checked = true;
            this.cbFiles_Temp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFiles_Temp.ForeColor = System.Drawing.Color.Black;
            this.cbFiles_Temp.Location = new System.Drawing.Point(304, 80);
            this.cbFiles_Temp.Name = "cbFiles_Temp";
            this.cbFiles_Temp.Size = new System.Drawing.Size(162, 32);
            this.cbFiles_Temp.TabIndex = 21;
            this.cbFiles_Temp.Text = "Read only";
            // 
            // cbFiles_System
            // 
            this.cbFiles_System.ForeColor = System.Drawing.Color.Black;
            this.cbFiles_System.Location = new System.Drawing.Point(304, 38);
            this.cbFiles_System.Name = "cbFiles_System";
            this.cbFiles_System.Size = new System.Drawing.Size(138, 30);
            this.cbFiles_System.TabIndex = 20;
            this.cbFiles_System.Text = "System";
            // 
            // lFiles
            // 
            this.lFiles.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lFiles.ForeColor = System.Drawing.Color.Navy;
            this.lFiles.Location = new System.Drawing.Point(6, 38);
            this.lFiles.Name = "lFiles";
            this.lFiles.Size = new System.Drawing.Size(82, 28);
            this.lFiles.Text = "Files:";
            // 
            // tpHwButtons
            // 
            this.tpHwButtons.AutoScroll = true;
            this.tpHwButtons.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tpHwButtons.Controls.Add(this.pTabSecond);
            this.tpHwButtons.Location = new System.Drawing.Point(0, 0);
            this.tpHwButtons.Name = "tpHwButtons";
            this.tpHwButtons.Size = new System.Drawing.Size(480, 492);
            this.tpHwButtons.Text = "Buttons";
            // 
            // pTabSecond
            // 
            this.pTabSecond.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.pTabSecond.Controls.Add(this.cbHardwareBtnsEnabled);
            this.pTabSecond.Controls.Add(this.cbOperations);
            this.pTabSecond.Controls.Add(this.lAssignOperation);
            this.pTabSecond.Controls.Add(this.lvButtonsView);
            this.pTabSecond.Controls.Add(this.lChooseButton);
            this.pTabSecond.Location = new System.Drawing.Point(0, 2);
            this.pTabSecond.Name = "pTabSecond";
            this.pTabSecond.Size = new System.Drawing.Size(475, 392);
            // 
            // cbHardwareBtnsEnabled
            // 
            this.cbHardwareBtnsEnabled.ForeColor = System.Drawing.Color.Black;
            this.cbHardwareBtnsEnabled.Location = new System.Drawing.Point(12, 346);
            this.cbHardwareBtnsEnabled.Name = "cbHardwareBtnsEnabled";
            this.cbHardwareBtnsEnabled.Size = new System.Drawing.Size(370, 40);
            this.cbHardwareBtnsEnabled.TabIndex = 9;
            this.cbHardwareBtnsEnabled.Text = "Enable hardware buttons";
            // 
            // cbOperations
            // 
            this.cbOperations.BackColor = System.Drawing.Color.OldLace;
            this.cbOperations.Enabled = false;
            this.cbOperations.ForeColor = System.Drawing.Color.Black;
            this.cbOperations.Items.Add("New folder");
            this.cbOperations.Items.Add("Copy");
            this.cbOperations.Items.Add("Copy To");
            this.cbOperations.Items.Add("Rename");
            this.cbOperations.Items.Add("Move");
            this.cbOperations.Items.Add("Move To");
            this.cbOperations.Items.Add("Delete");
            this.cbOperations.Items.Add("Details");
            this.cbOperations.Items.Add("Choose folder");
            this.cbOperations.Items.Add("Make same address");
            this.cbOperations.Items.Add("Search files");
            this.cbOperations.Items.Add("Single selection");
            this.cbOperations.Items.Add("Mask selection");
            this.cbOperations.Items.Add("Mask deselection");
            this.cbOperations.Items.Add("Compare folders");
            this.cbOperations.Items.Add("Rename files");
            this.cbOperations.Items.Add("Encryption");
            this.cbOperations.Items.Add("Decryption");
            this.cbOperations.Items.Add("Sending file(s) via IrDA");
            this.cbOperations.Items.Add("Create new file");
            this.cbOperations.Items.Add("Edit file");
            this.cbOperations.Items.Add("View file");
            this.cbOperations.Items.Add("Create shortcut");
            this.cbOperations.Items.Add("Open with ...");
            this.cbOperations.Items.Add("Tab");
            this.cbOperations.Items.Add("List / Details");
            this.cbOperations.Items.Add("One / Two windows");
            this.cbOperations.Items.Add("Context menu");
            this.cbOperations.Location = new System.Drawing.Point(12, 282);
            this.cbOperations.Name = "cbOperations";
            this.cbOperations.Size = new System.Drawing.Size(452, 41);
            this.cbOperations.TabIndex = 8;
            this.cbOperations.SelectedIndexChanged += new System.EventHandler(this.cbOperations_SelectedIndexChanged);
            // 
            // lAssignOperation
            // 
            this.lAssignOperation.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lAssignOperation.ForeColor = System.Drawing.Color.DarkBlue;
            this.lAssignOperation.Location = new System.Drawing.Point(12, 252);
            this.lAssignOperation.Name = "lAssignOperation";
            this.lAssignOperation.Size = new System.Drawing.Size(300, 32);
            this.lAssignOperation.Text = "2. Assign an operation:";
            // 
            // lvButtonsView
            // 
            this.lvButtonsView.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvButtonsView.BackColor = System.Drawing.Color.Beige;
            this.lvButtonsView.Columns.Add(this.chButton);
            this.lvButtonsView.Columns.Add(this.chOperation);
            this.lvButtonsView.ForeColor = System.Drawing.Color.Black;
            this.lvButtonsView.FullRowSelect = true;
            this.lvButtonsView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem1.BackColor = System.Drawing.Color.Beige;
            listViewItem1.Text = "Button 1";
            listViewItem1.SubItems.Add("123");
            listViewItem2.BackColor = System.Drawing.Color.Beige;
            listViewItem2.Text = "Button 2";
            listViewItem2.SubItems.Add("123");
            listViewItem3.BackColor = System.Drawing.Color.Beige;
            listViewItem3.Text = "Button 3";
            listViewItem3.SubItems.Add("123");
            listViewItem4.BackColor = System.Drawing.Color.Beige;
            listViewItem4.Text = "Button 4";
            listViewItem4.SubItems.Add("123");
            this.lvButtonsView.Items.Add(listViewItem1);
            this.lvButtonsView.Items.Add(listViewItem2);
            this.lvButtonsView.Items.Add(listViewItem3);
            this.lvButtonsView.Items.Add(listViewItem4);
            this.lvButtonsView.Location = new System.Drawing.Point(12, 36);
            this.lvButtonsView.Name = "lvButtonsView";
            this.lvButtonsView.Size = new System.Drawing.Size(452, 212);
            this.lvButtonsView.TabIndex = 7;
            this.lvButtonsView.View = System.Windows.Forms.View.Details;
            this.lvButtonsView.SelectedIndexChanged += new System.EventHandler(this.lvButtonsView_SelectedIndexChanged);
            // 
            // chButton
            // 
            this.chButton.Text = "Button";
            this.chButton.Width = 138;
            // 
            // chOperation
            // 
            this.chOperation.Text = "Operation";
            this.chOperation.Width = 310;
            // 
            // lChooseButton
            // 
            this.lChooseButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lChooseButton.ForeColor = System.Drawing.Color.DarkBlue;
            this.lChooseButton.Location = new System.Drawing.Point(12, 6);
            this.lChooseButton.Name = "lChooseButton";
            this.lChooseButton.Size = new System.Drawing.Size(300, 34);
            this.lChooseButton.Text = "1. Select a button:";
            // 
            // tpBrowser
            // 
            this.tpBrowser.AutoScroll = true;
            this.tpBrowser.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.tpBrowser.Controls.Add(this.pTabThird);
            this.tpBrowser.Location = new System.Drawing.Point(0, 0);
            this.tpBrowser.Name = "tpBrowser";
            this.tpBrowser.Size = new System.Drawing.Size(480, 492);
            this.tpBrowser.Text = "Viewer";
            // 
            // pTabThird
            // 
            this.pTabThird.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.pTabThird.Controls.Add(this.pIALower);
            this.pTabThird.Controls.Add(this.pIAUpper);
            this.pTabThird.Controls.Add(this.pDILower);
            this.pTabThird.Controls.Add(this.pDIUpper);
            this.pTabThird.Controls.Add(this.lItemActivation);
            this.pTabThird.Controls.Add(this.lActLower);
            this.pTabThird.Controls.Add(this.lActUpper);
            this.pTabThird.Controls.Add(this.lDisplayingItems);
            this.pTabThird.Controls.Add(this.lLowerWindow);
            this.pTabThird.Controls.Add(this.lUpperWindow);
            this.pTabThird.Controls.Add(this.cbOneTwoWindow);
            this.pTabThird.Location = new System.Drawing.Point(0, 0);
            this.pTabThird.Name = "pTabThird";
            this.pTabThird.Size = new System.Drawing.Size(476, 408);
            // 
            // pIALower
            // 
            this.pIALower.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.pIALower.Controls.Add(this.rbLower_DoubleClick);
            this.pIALower.Controls.Add(this.rbLower_OneClick);
            this.pIALower.Location = new System.Drawing.Point(240, 248);
            this.pIALower.Name = "pIALower";
            this.pIALower.Size = new System.Drawing.Size(226, 88);
            // 
            // rbLower_DoubleClick
            // 
            this.rbLower_DoubleClick.ForeColor = System.Drawing.Color.Black;
            this.rbLower_DoubleClick.Location = new System.Drawing.Point(22, 42);
            this.rbLower_DoubleClick.Name = "rbLower_DoubleClick";
            this.rbLower_DoubleClick.Size = new System.Drawing.Size(172, 30);
            this.rbLower_DoubleClick.TabIndex = 2;
            this.rbLower_DoubleClick.TabStop = false;
            this.rbLower_DoubleClick.Text = "Double-click";
            // 
            // rbLower_OneClick
            // 
            this.rbLower_OneClick.Checked = true;
            this.rbLower_OneClick.ForeColor = System.Drawing.Color.Black;
            this.rbLower_OneClick.Location = new System.Drawing.Point(22, 6);
            this.rbLower_OneClick.Name = "rbLower_OneClick";
            this.rbLower_OneClick.Size = new System.Drawing.Size(174, 30);
            this.rbLower_OneClick.TabIndex = 1;
            this.rbLower_OneClick.Text = "Single-click";
            // 
            // pIAUpper
            // 
            this.pIAUpper.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.pIAUpper.Controls.Add(this.rbUpper_DoubleClick);
            this.pIAUpper.Controls.Add(this.rbUpper_OneClick);
            this.pIAUpper.Location = new System.Drawing.Point(6, 248);
            this.pIAUpper.Name = "pIAUpper";
            this.pIAUpper.Size = new System.Drawing.Size(226, 88);
            // 
            // rbUpper_DoubleClick
            // 
            this.rbUpper_DoubleClick.ForeColor = System.Drawing.Color.Black;
            this.rbUpper_DoubleClick.Location = new System.Drawing.Point(20, 42);
            this.rbUpper_DoubleClick.Name = "rbUpper_DoubleClick";
            this.rbUpper_DoubleClick.Size = new System.Drawing.Size(172, 30);
            this.rbUpper_DoubleClick.TabIndex = 2;
            this.rbUpper_DoubleClick.TabStop = false;
            this.rbUpper_DoubleClick.Text = "Double-click";
            // 
            // rbUpper_OneClick
            // 
            this.rbUpper_OneClick.Checked = true;
            this.rbUpper_OneClick.ForeColor = System.Drawing.Color.Black;
            this.rbUpper_OneClick.Location = new System.Drawing.Point(20, 6);
            this.rbUpper_OneClick.Name = "rbUpper_OneClick";
            this.rbUpper_OneClick.Size = new System.Drawing.Size(168, 30);
            this.rbUpper_OneClick.TabIndex = 1;
            this.rbUpper_OneClick.Text = "Single-click";
            // 
            // pDILower
            // 
            this.pDILower.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.pDILower.Controls.Add(this.rbLower_Details);
            this.pDILower.Controls.Add(this.rbLower_List);
            this.pDILower.Location = new System.Drawing.Point(240, 76);
            this.pDILower.Name = "pDILower";
            this.pDILower.Size = new System.Drawing.Size(206, 78);
            // 
            // rbLower_Details
            // 
            this.rbLower_Details.ForeColor = System.Drawing.Color.Black;
            this.rbLower_Details.Location = new System.Drawing.Point(22, 40);
            this.rbLower_Details.Name = "rbLower_Details";
            this.rbLower_Details.Size = new System.Drawing.Size(132, 30);
            this.rbLower_Details.TabIndex = 3;
            this.rbLower_Details.TabStop = false;
            this.rbLower_Details.Text = "Details";
            // 
            // rbLower_List
            // 
            this.rbLower_List.Checked = true;
            this.rbLower_List.ForeColor = System.Drawing.Color.Black;
            this.rbLower_List.Location = new System.Drawing.Point(22, 6);
            this.rbLower_List.Name = "rbLower_List";
            this.rbLower_List.Size = new System.Drawing.Size(158, 30);
            this.rbLower_List.TabIndex = 0;
            this.rbLower_List.Text = "List";
            // 
            // pDIUpper
            // 
            this.pDIUpper.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.pDIUpper.Controls.Add(this.rbUpper_Details);
            this.pDIUpper.Controls.Add(this.rbUpper_List);
            this.pDIUpper.Location = new System.Drawing.Point(6, 76);
            this.pDIUpper.Name = "pDIUpper";
            this.pDIUpper.Size = new System.Drawing.Size(226, 78);
            // 
            // rbUpper_Details
            // 
            this.rbUpper_Details.ForeColor = System.Drawing.Color.Black;
            this.rbUpper_Details.Location = new System.Drawing.Point(20, 40);
            this.rbUpper_Details.Name = "rbUpper_Details";
            this.rbUpper_Details.Size = new System.Drawing.Size(186, 30);
            this.rbUpper_Details.TabIndex = 2;
            this.rbUpper_Details.TabStop = false;
            this.rbUpper_Details.Text = "Details";
            // 
            // rbUpper_List
            // 
            this.rbUpper_List.Checked = true;
            this.rbUpper_List.ForeColor = System.Drawing.Color.Black;
            this.rbUpper_List.Location = new System.Drawing.Point(20, 6);
            this.rbUpper_List.Name = "rbUpper_List";
            this.rbUpper_List.Size = new System.Drawing.Size(150, 30);
            this.rbUpper_List.TabIndex = 1;
            this.rbUpper_List.Text = "List";
            // 
            // lItemActivation
            // 
            this.lItemActivation.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.lItemActivation.Location = new System.Drawing.Point(6, 176);
            this.lItemActivation.Name = "lItemActivation";
            this.lItemActivation.Size = new System.Drawing.Size(226, 34);
            this.lItemActivation.Text = "Item activation";
            // 
            // lActLower
            // 
            this.lActLower.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lActLower.ForeColor = System.Drawing.Color.Navy;
            this.lActLower.Location = new System.Drawing.Point(252, 210);
            this.lActLower.Name = "lActLower";
            this.lActLower.Size = new System.Drawing.Size(190, 34);
            this.lActLower.Text = "Lower/Right:";
            // 
            // lActUpper
            // 
            this.lActUpper.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lActUpper.ForeColor = System.Drawing.Color.Navy;
            this.lActUpper.Location = new System.Drawing.Point(16, 210);
            this.lActUpper.Name = "lActUpper";
            this.lActUpper.Size = new System.Drawing.Size(160, 34);
            this.lActUpper.Text = "Upper/Left:";
            // 
            // lDisplayingItems
            // 
            this.lDisplayingItems.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.lDisplayingItems.ForeColor = System.Drawing.Color.Black;
            this.lDisplayingItems.Location = new System.Drawing.Point(6, 8);
            this.lDisplayingItems.Name = "lDisplayingItems";
            this.lDisplayingItems.Size = new System.Drawing.Size(226, 34);
            this.lDisplayingItems.Text = "Displaying items";
            // 
            // lLowerWindow
            // 
            this.lLowerWindow.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lLowerWindow.ForeColor = System.Drawing.Color.Navy;
            this.lLowerWindow.Location = new System.Drawing.Point(252, 44);
            this.lLowerWindow.Name = "lLowerWindow";
            this.lLowerWindow.Size = new System.Drawing.Size(190, 34);
            this.lLowerWindow.Text = "Lower/Right:";
            // 
            // lUpperWindow
            // 
            this.lUpperWindow.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lUpperWindow.ForeColor = System.Drawing.Color.Navy;
            this.lUpperWindow.Location = new System.Drawing.Point(16, 44);
            this.lUpperWindow.Name = "lUpperWindow";
            this.lUpperWindow.Size = new System.Drawing.Size(160, 34);
            this.lUpperWindow.Text = "Upper/Left:";
            // 
            // cbOneTwoWindow
            // 
            this.cbOneTwoWindow.Checked = true;
            this.cbOneTwoWindow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbOneTwoWindow.ForeColor = System.Drawing.Color.Black;
            this.cbOneTwoWindow.Location = new System.Drawing.Point(6, 364);
            this.cbOneTwoWindow.Name = "cbOneTwoWindow";
            this.cbOneTwoWindow.Size = new System.Drawing.Size(312, 40);
            this.cbOneTwoWindow.TabIndex = 10;
            this.cbOneTwoWindow.Text = "Display two windows";
            // 
            // mm
            // 
            this.mm.MenuItems.Add(this.miOk);
            this.mm.MenuItems.Add(this.miCancel);
            // 
            // miOk
            // 
            this.miOk.Text = "Save";
            this.miOk.Click += new System.EventHandler(this.miOk_Click);
            // 
            // miCancel
            // 
            this.miCancel.Text = "Cancel";
            this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Linen;
            this.ClientSize = new System.Drawing.Size(480, 536);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl);
            this.Location = new System.Drawing.Point(0, 52);
            this.Menu = this.mm;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.Text = "Settings";
            this.TopMost = true;
            this.Resize += new System.EventHandler(this.frmSettings_Resize);
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.tabControl.ResumeLayout(false);
            this.tpViewFilesFolders.ResumeLayout(false);
            this.pTabFirst.ResumeLayout(false);
            this.tpHwButtons.ResumeLayout(false);
            this.pTabSecond.ResumeLayout(false);
            this.tpBrowser.ResumeLayout(false);
            this.pTabThird.ResumeLayout(false);
            this.pIALower.ResumeLayout(false);
            this.pIAUpper.ResumeLayout(false);
            this.pDILower.ResumeLayout(false);
            this.pDIUpper.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpViewFilesFolders;
        private System.Windows.Forms.MainMenu mm;
        private System.Windows.Forms.MenuItem miOk;
        private System.Windows.Forms.MenuItem miCancel;
        private System.Windows.Forms.TabPage tpHwButtons;
        private System.Windows.Forms.TabPage tpBrowser;
        private System.Windows.Forms.Panel pTabSecond;
        private System.Windows.Forms.CheckBox cbHardwareBtnsEnabled;
        private System.Windows.Forms.ComboBox cbOperations;
        private System.Windows.Forms.Label lAssignOperation;
        private System.Windows.Forms.ListView lvButtonsView;
        private System.Windows.Forms.ColumnHeader chButton;
        private System.Windows.Forms.ColumnHeader chOperation;
        private System.Windows.Forms.Label lChooseButton;
        private System.Windows.Forms.Panel pTabFirst;
        private System.Windows.Forms.CheckBox cbFilenameExtension;
        private System.Windows.Forms.CheckBox cbDir_Size;
        private System.Windows.Forms.Label lDetails;
        private System.Windows.Forms.Label lAttributes;
        private System.Windows.Forms.CheckBox cbDir_Archive;
        private System.Windows.Forms.CheckBox cbDir_Temp;
        private System.Windows.Forms.CheckBox cbDir_Hidden;
        private System.Windows.Forms.CheckBox cbDir_System;
        private System.Windows.Forms.Label lDirectories;
        private System.Windows.Forms.CheckBox cbFiles_Archive;
        private System.Windows.Forms.CheckBox cbFiles_Temp;
        private System.Windows.Forms.CheckBox cbFiles_Hidden;
        private System.Windows.Forms.CheckBox cbFiles_System;
        private System.Windows.Forms.Label lFiles;
        private System.Windows.Forms.Panel pTabThird;
        private System.Windows.Forms.Panel pIALower;
        private System.Windows.Forms.RadioButton rbLower_DoubleClick;
        private System.Windows.Forms.RadioButton rbLower_OneClick;
        private System.Windows.Forms.Panel pIAUpper;
        private System.Windows.Forms.RadioButton rbUpper_DoubleClick;
        private System.Windows.Forms.RadioButton rbUpper_OneClick;
        private System.Windows.Forms.Panel pDILower;
        private System.Windows.Forms.RadioButton rbLower_Details;
        private System.Windows.Forms.RadioButton rbLower_List;
        private System.Windows.Forms.Panel pDIUpper;
        private System.Windows.Forms.RadioButton rbUpper_Details;
        private System.Windows.Forms.RadioButton rbUpper_List;
        private System.Windows.Forms.Label lItemActivation;
        private System.Windows.Forms.Label lActLower;
        private System.Windows.Forms.Label lActUpper;
        private System.Windows.Forms.Label lDisplayingItems;
        private System.Windows.Forms.Label lLowerWindow;
        private System.Windows.Forms.Label lUpperWindow;
        private System.Windows.Forms.CheckBox cbOneTwoWindow;
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose only calls the base
        /// implementation.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Variablen

        /// <summary>
        /// Attribute filters for files, indexed 0 archive, 1 hidden, 2 system, 3 read-only (the
        /// "Temp" checkboxes). vwDirs uses the same order. This order is shared by InitSettings,
        /// LoadSettings, SaveSettings, frmSettings_Load and miOk_Click.
        /// </summary>
        public bool[] vwFiles;
        public bool[] vwDirs;
        /// <summary>
        /// Shows folder sizes in the Details view. It is saved as the ninth boolean, right after
        /// the eight attribute flags.
        /// </summary>
        public bool dirSize;
        /// <summary>
        /// One entry per hardware button, in the sorted order of hwButtonNames. Each value is an
        /// index into cbOperations.Items, so reordering or inserting items there changes what saved
        /// mappings mean.
        /// </summary>
        public byte[] hwButtons;
        /// <summary>
        /// Working copy edited while the dialog is open. It only reaches hwButtons on Save, so
        /// Cancel discards button changes.
        /// </summary>
        private byte[] hwButtonsTmp;
        /// <summary>
        /// The public list of parsed key numbers. This class only fills and sorts it. Its count can
        /// differ from hwButtonNames, so position i here need not describe the button in row i.
        /// </summary>
        public ArrayList hwButtonAddress;
        /// <summary>
        /// Sorted display names. Its Count sizes hwButtons and hwButtonsTmp and is the count byte
        /// SaveSettings writes.
        /// </summary>
        private ArrayList hwButtonNames;

        #endregion

        #region Properties

        /// <summary>
        /// Read live from the checkbox. LoadSettings sets it, and SaveSettings writes it.
        /// </summary>
        public bool HardwareButtonsEnabled
        {
            get { return this.cbHardwareBtnsEnabled.Checked; }
        }

        /// <summary>
        /// This option has no backing field. LoadSettings restores it straight into the checkbox.
        /// </summary>
        public bool DisplayFileNameExtention
        {
            get { return this.cbFilenameExtension.Checked; }
        }

        /// <summary>
        /// These properties read the controls directly, so they reflect the dialog's current state
        /// even after Cancel.
        /// </summary>
        public View UpperWindow
        {
            get
            {
                return (this.rbUpper_List.Checked ? View.List : View.Details);
            }
        }

        public View LowerWindow
        {
            get
            {
                return (this.rbLower_List.Checked ? View.List : View.Details);
            }
        }

        public ItemActivation UpperActivation
        {
            get
            {
                return (this.rbUpper_OneClick.Checked ? ItemActivation.OneClick : ItemActivation.TwoClick);
            }
        }

        public ItemActivation LowerActivation
        {
            get
            {
                return (this.rbLower_OneClick.Checked ? ItemActivation.OneClick : ItemActivation.TwoClick);
            }
        }

        /// <summary>
        /// Checked by default in the designer. It keeps that default when no settings file exists.
        /// </summary>
        public bool DisplayTwoWindows
        {
            get { return this.cbOneTwoWindow.Checked; }
        }
        #endregion
        #region Methoden

        /// <summary>
        /// Order matters here. Controls must exist before LoadSettings writes to them. Button names
        /// must be read before InitSettings sizes the arrays from hwButtonNames.Count.
        /// </summary>
        public frmSettings()
        {
            this.InitControls();
            this.GetHardwareButtons();
            // LoadSettings returns false for a missing file or an IOException partway through. In
            // the second case the controls already set keep the loaded values, because
            // InitSettings only resets the arrays and dirSize.
            if (!this.LoadSettings()) this.InitSettings();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        public void InitControls()
        {
            // The null check makes repeated calls harmless. A second call does not rebuild or
            // duplicate the controls.
            if(this.tabControl == null)
                this.InitializeComponent();
        }
        /// <summary>
        /// Defaults: archive and read-only items shown, hidden and system items hidden, folder
        /// sizes off. Button i is mapped to operation i, so with 4 buttons the mapping is New
        /// folder, Copy, Copy To, Rename.
        /// </summary>
        private void InitSettings()
        {
            this.vwFiles = new bool[4];
            this.vwFiles[1] = this.vwFiles[2] = false;
            this.vwFiles[0] = this.vwFiles[3] = true;
            this.vwDirs = new bool[4];
            this.vwDirs[1] = this.vwDirs[2] = false;
            this.vwDirs[0] = this.vwDirs[3] = true;
            this.dirSize = false;
            // Both arrays get the same length. frmSettings_Load and miOk_Click index them in
            // parallel.
            this.hwButtons = new byte[this.hwButtonNames.Count];
            this.hwButtonsTmp = new byte[this.hwButtonNames.Count];
            
            // Example: three buttons named A, B and C get mappings 0, 1 and 2, which show as New
            // folder, Copy and Copy To.
            for (short i = 0; i < this.hwButtonNames.Count; i++)
                this.hwButtons[i] = (byte)i;
        }

        /// <summary>
        /// Returns false when the file is absent or cannot be read, and the caller then falls back
        /// to defaults. The read order must match the write order in SaveSettings field for field.
        /// </summary>
        private bool LoadSettings()
        {
            // The path is the folder of the first loaded module plus the file name, the same
            // expression SaveSettings uses.
            FileInfo file = new FileInfo(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + @"\settings.stng");
            // A missing file is not an error. It is expected on first start.
            if (!file.Exists) return false;
            // The reader is opened outside the try, so a failure to open is not caught here. Once
            // it is open, the finally block closes it on every path.
            BinaryReader br = new BinaryReader(file.OpenRead());
            bool result = true;
            try
            {
                // Fresh arrays are allocated, so a partial read never mixes with values from an
                // earlier call.
                this.vwFiles = new bool[4];
                this.vwFiles[0] = br.ReadBoolean();
                this.vwFiles[1] = br.ReadBoolean();
                this.vwFiles[2] = br.ReadBoolean();
                this.vwFiles[3] = br.ReadBoolean();
                this.vwDirs = new bool[4];
                this.vwDirs[0] = br.ReadBoolean();
                this.vwDirs[1] = br.ReadBoolean();
                this.vwDirs[2] = br.ReadBoolean();
                this.vwDirs[3] = br.ReadBoolean();
                this.dirSize = br.ReadBoolean();
                this.cbFilenameExtension.Checked = br.ReadBoolean();
                // The stored count comes from the buttons present when the file was saved and fits
                // in one byte. The mappings are kept for the buttons listed now; a button added
                // since then gets its default, as in InitSettings.
                int buttonCount = br.ReadByte();
                // ReadBytes returns fewer bytes if the stream ends early. The loop below indexes
                // saved only within its real length. Example: saved {5,1,7} with four buttons now
                // gives {5,1,7,3}, and with two buttons gives {5,1}.
                byte[] saved = br.ReadBytes(buttonCount);
                this.hwButtons = new byte[this.hwButtonNames.Count];
                for (short i = 0; i < this.hwButtons.Length; i++)
                    this.hwButtons[i] = i < saved.Length ? saved[i] : (byte)i;
                // Only allocated here. frmSettings_Load fills it from hwButtons before any edit.
                this.hwButtonsTmp = new byte[this.hwButtons.Length];
                this.cbHardwareBtnsEnabled.Checked = br.ReadBoolean();
                // List is stored as true and Details as false. The Details button is derived, not
                // stored.
                this.rbUpper_List.Checked = br.ReadBoolean();
                // Each radio pair is set explicitly, so exactly one of List/Details and one of
                // single/double click ends up checked.
                this.rbUpper_Details.Checked = !this.rbUpper_List.Checked;
                this.rbLower_List.Checked = br.ReadBoolean();
                this.rbLower_Details.Checked = !this.rbLower_List.Checked;
                // Single-click is stored as true and double-click as false.
                this.rbUpper_OneClick.Checked = br.ReadBoolean();
                this.rbUpper_DoubleClick.Checked = !this.rbUpper_OneClick.Checked;
                this.rbLower_OneClick.Checked = br.ReadBoolean();
                this.rbLower_DoubleClick.Checked = !this.rbLower_OneClick.Checked;
                // The last field in the file, matching the last write in SaveSettings.
                this.cbOneTwoWindow.Checked = br.ReadBoolean();
            }
            catch (IOException)
            {
                MessageBox.Show("Couldn't load the settings!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // The error is shown to the user, and the constructor then applies defaults to the
                // arrays.
                result = false;
            }
            finally 
            { 
                br.Close(); 
            }
            return result;
        }

        /// <summary>
        /// Writes the fields in the fixed order that LoadSettings reads back. The file sits next to
        /// the executable.
        /// </summary>
        public void SaveSettings()
        {
            FileInfo file = new FileInfo(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + @"\settings.stng");
            // The writer is opened outside the try, so an exception while opening propagates to
            // the caller.
            BinaryWriter bw = new BinaryWriter(file.OpenWrite());
            try
            {
                // Four file flags, then four folder flags, in the same index order as vwFiles and
                // vwDirs.
                bw.Write(this.vwFiles[0]);
                bw.Write(this.vwFiles[1]);
                bw.Write(this.vwFiles[2]);
                bw.Write(this.vwFiles[3]);
                bw.Write(this.vwDirs[0]);
                bw.Write(this.vwDirs[1]);
                bw.Write(this.vwDirs[2]);
                bw.Write(this.vwDirs[3]);
                bw.Write(this.dirSize);
                bw.Write(this.cbFilenameExtension.Checked);
                // A count byte comes before the mappings so the reader knows how many bytes
                // follow. Counts above 255 would not fit.
                bw.Write((byte)this.hwButtonNames.Count);
                // Writes hwButtonNames.Count entries. This relies on hwButtons having that length,
                // which InitSettings and LoadSettings both ensure.
                for (short i = 0; i < this.hwButtonNames.Count; i++)
                    bw.Write(this.hwButtons[i]);
                // Five option bytes follow the mappings, one per control state. LoadSettings
                // rebuilds each radio partner from them.
                bw.Write(this.cbHardwareBtnsEnabled.Checked);
                bw.Write(this.rbUpper_List.Checked);
                bw.Write(this.rbLower_List.Checked);
                bw.Write(this.rbUpper_OneClick.Checked);
                bw.Write(this.rbLower_OneClick.Checked);
                bw.Write(this.cbOneTwoWindow.Checked);
            }
            catch (IOException)
            {
                // The finally block still closes the writer, and the attribute is still set
                // afterwards.
                MessageBox.Show("Couldn't save the settings!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            finally 
            { 
                bw.Close(); 
            }
            // Set after the writer is closed. Assigning Hidden alone replaces any other attributes
            // on the file.
            file.Attributes = FileAttributes.Hidden;
        }

        /// <summary>
        /// Reads the button definitions from the shell keys in the registry. Button names fill the
        /// list view in alphabetical order, and that order is also the index order of hwButtons.
        /// </summary>
        private void GetHardwareButtons()
        {
            // The 7 is only an initial capacity. The list grows with the number of subkeys.
            this.hwButtonAddress = new ArrayList(7);
            this.hwButtonNames = new ArrayList();
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Shell\Keys", true);
            string name;
            // For each subkey name, every occurrence of "40" is removed and the rest is parsed as
            // hexadecimal. A remainder that is not valid hex makes Convert.ToInt32 throw a
            // FormatException, which this method does not catch.
            foreach (string subKey in rk.GetSubKeyNames())
            {
                // The address is added before the name check, so keys without a Name value still
                // contribute an address but no list entry.
                this.hwButtonAddress.Add(Convert.ToInt32(subKey.Replace("40",""), 16));
                using (RegistryKey subrk = rk.OpenSubKey(subKey))
                {
                    // A missing Name value yields the empty-string default, so the comparison
                    // below skips such keys.
                    name = (string)subrk.GetValue("Name", string.Empty);
                    if (string.Empty == name) continue;
                    this.hwButtonNames.Add(name);
                }
            }
            // ArrayList.Sort uses the default string comparer. The resulting position is the
            // button's index in hwButtons and in the file, so a renamed or added button can shift
            // which saved mapping applies to which button.
            this.hwButtonNames.Sort();
            // Addresses and names are sorted independently of each other.
            this.hwButtonAddress.Sort();
            // Removes the designer placeholder rows. The list view then has exactly one row per
            // name, which frmSettings_Load relies on when it indexes hwButtons by row.
            this.lvButtonsView.Items.Clear();
            foreach (string sName in this.hwButtonNames)
            {
                ListViewItem item = new ListViewItem();
                // SubItems[0] is the item text. The second subitem stays empty until
                // frmSettings_Load writes the operation name.
                item.SubItems[0].Text = sName;
                item.SubItems.Add("");
                this.lvButtonsView.Items.Add(item);
            }
            rk.Close();
        }
        #endregion

        #region Events

        /// <summary>
        /// Copies stored values onto the controls each time the form loads, and refreshes the
        /// working button copy from hwButtons.
        /// </summary>
        private void frmSettings_Load(object sender, System.EventArgs e)
        {
            this.cbFiles_Archive.Checked = this.vwFiles[0];
            this.cbFiles_Hidden.Checked = this.vwFiles[1];
            this.cbFiles_System.Checked = this.vwFiles[2];
            this.cbFiles_Temp.Checked = this.vwFiles[3];
            this.cbDir_Archive.Checked = this.vwDirs[0];
            this.cbDir_Hidden.Checked = this.vwDirs[1];
            this.cbDir_System.Checked = this.vwDirs[2];
            this.cbDir_Temp.Checked = this.vwDirs[3];
            this.cbDir_Size.Checked = this.dirSize;
            // Row i shows the operation name at hwButtons[i]. For example, a stored 6 shows
            // "Delete", the seventh item in cbOperations.
            for (short i = 0; i < this.lvButtonsView.Items.Count; i++)
            {
                this.lvButtonsView.Items[i].SubItems[1].Text = this.cbOperations.Items[this.hwButtons[i]].ToString();                
                this.hwButtonsTmp[i] = this.hwButtons[i];
            }
            // The operation box stays disabled until a button row is selected, because edits need
            // a target row.
            if (0 == this.lvButtonsView.SelectedIndices.Count) 
            {
                // Setting SelectedIndex to -1 raises cbOperations_SelectedIndexChanged, which
                // returns early because no row is selected, so hwButtonsTmp is not touched.
                this.cbOperations.Enabled = false;
                this.cbOperations.SelectedIndex = -1;
            }
            else
            {
                this.cbOperations.Enabled = true;
                // This assignment raises cbOperations_SelectedIndexChanged, which writes the same
                // value back into hwButtonsTmp and refreshes the row text.
                this.cbOperations.SelectedIndex = this.hwButtonsTmp[this.lvButtonsView.SelectedIndices[0]];
            }
            // Always opens on the first tab.
            this.tabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Commits checkbox states and button edits to the public fields. It does not write the
        /// file; SaveSettings is separate.
        /// </summary>
        private void miOk_Click(object sender, System.EventArgs e)
        {
            // The indices match the vwFiles order: archive, hidden, system, read-only.
            this.vwFiles[0] = this.cbFiles_Archive.Checked;
            this.vwFiles[1] = this.cbFiles_Hidden.Checked;
            this.vwFiles[2] = this.cbFiles_System.Checked;
            this.vwFiles[3] = this.cbFiles_Temp.Checked;
            this.vwDirs[0] = this.cbDir_Archive.Checked;
            this.vwDirs[1] = this.cbDir_Hidden.Checked;
            this.vwDirs[2] = this.cbDir_System.Checked;
            this.vwDirs[3] = this.cbDir_Temp.Checked;
            this.dirSize = this.cbDir_Size.Checked;
            // The length of hwButtons is used because both arrays are allocated with the same
            // count.
            Array.Copy(this.hwButtonsTmp, this.hwButtons, this.hwButtons.Length);
            // Setting DialogResult tells the caller to read the public fields. Persisting them
            // still needs a separate SaveSettings call.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void miCancel_Click(object sender, System.EventArgs e)
        {
            // The fields and hwButtons are left as they were, and the next frmSettings_Load puts
            // them back on the checkboxes. The extension, pane and button-enable controls keep the
            // user's edits.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void lvButtonsView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Deselecting a row fires this event with no selection, and that case is ignored.
            if (0 == this.lvButtonsView.SelectedIndices.Count) return;
            // The assignment below raises cbOperations_SelectedIndexChanged, which stores the same
            // value again and refreshes the row text.
            this.cbOperations.Enabled = true;
            this.cbOperations.SelectedIndex = this.hwButtonsTmp[this.lvButtonsView.SelectedIndices[0]];
        }

        /// <summary>
        /// Stores the chosen operation for the selected button and updates its row text. It also
        /// fires when the selection is changed in code.
        /// </summary>
        private void cbOperations_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (0 == this.lvButtonsView.SelectedIndices.Count) return;
            // The cast cannot truncate, because the row count equals hwButtonNames.Count and a
            // count above 255 would already have overflowed the saved count byte.
            byte btn = (byte)this.lvButtonsView.SelectedIndices[0];
            // Example: choosing "Move", item 4, while row 1 is selected sets hwButtonsTmp[1] to 4
            // and the row text to "Move". The change reaches hwButtons only through miOk_Click.
            this.hwButtonsTmp[btn] = (byte)this.cbOperations.SelectedIndex;
            this.lvButtonsView.Items[btn].SubItems[1].Text = this.cbOperations.Items[this.hwButtonsTmp[btn]].ToString();
        }

        /// <summary>
        /// In landscape the tab panels are shifted 48 pixels to the right. In portrait they sit at
        /// the left edge.
        /// </summary>
        private void frmSettings_Resize(object sender, System.EventArgs e)
        {
            // This compares the primary screen, not the form. A square screen takes the portrait
            // branch.
            if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
            {
                this.pTabFirst.Location = new Point(48, 0);
                this.pTabSecond.Location = new Point(48, 0);
                this.pTabThird.Location = new Point(48, 0);
            }
            else
            {
                // Resets to the left edge, so turning the screen back from landscape undoes the 48
                // pixel shift.
                this.pTabFirst.Location = new Point(0, 0);
                this.pTabSecond.Location = new Point(0, 0);
                this.pTabThird.Location = new Point(0, 0);
            }
        }
        #endregion
    }
}

using System;
using System.Collections;
using System.Windows.Forms;

namespace ThirdTrial
{
	partial class MainForm
	{	
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disose Items
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.MainButton = new System.Windows.Forms.Button();
			this.MenuPanel = new System.Windows.Forms.Panel();
			this.StartButton = new System.Windows.Forms.Button();
			this.StopButton = new System.Windows.Forms.Button();
			this.ForumButton = new System.Windows.Forms.Button();
			this.TorrentButton = new System.Windows.Forms.Button();
			this.UploadButton = new System.Windows.Forms.Button();
			this.ChatButton = new System.Windows.Forms.Button();
			this.ServerButton = new System.Windows.Forms.Button();
			this.LogButton = new System.Windows.Forms.Button();
			this.StatusButton = new System.Windows.Forms.Button();
			this.MainPanel = new System.Windows.Forms.Panel();
			this.MainPicture = new System.Windows.Forms.PictureBox();
			this.StatusPanel = new System.Windows.Forms.Panel();
			this.StatusGrid = new MyDataGrid();
			this.StatusTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.IPColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.TargetColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.TypeColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.StatusColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.TimeColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.PercentageColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.RequestColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.ResponseColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.DownColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.UpColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.AddressColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.LogPanel = new System.Windows.Forms.Panel();
			this.LogTextBox = new System.Windows.Forms.RichTextBox();
			this.ServerPanel = new System.Windows.Forms.Panel();
			this.ServerLabel = new System.Windows.Forms.Label();
			this.ServerHostTextBox = new System.Windows.Forms.TextBox();
			this.ServerPortTextBox = new System.Windows.Forms.TextBox();
			this.ServerHostLabel = new System.Windows.Forms.Label();
			this.ServerPortLabel = new System.Windows.Forms.Label();
			this.ServerPathTextBox = new System.Windows.Forms.TextBox();
			this.ServerPathLabel = new System.Windows.Forms.Label();
			this.ServerWwwPathButton = new System.Windows.Forms.Button();
			this.ServerWwwPathTextBox = new System.Windows.Forms.TextBox();
			this.ServerWwwPathLabel = new System.Windows.Forms.Label();
			this.ServerResetButton = new System.Windows.Forms.Button();
			this.ServerApplyButton = new System.Windows.Forms.Button();
			this.ChatPanel = new System.Windows.Forms.Panel();
			this.ChatLabel = new System.Windows.Forms.Label();
			this.ChatResetButton = new System.Windows.Forms.Button();
			this.ChatAcceptButton = new System.Windows.Forms.Button();
			this.ChatFileButton = new System.Windows.Forms.Button();
			this.ChatFileTextBox = new System.Windows.Forms.TextBox();
			this.ChatFileLabel = new System.Windows.Forms.Label();
			this.ChatXmlFileTextBox = new System.Windows.Forms.TextBox();
			this.ChatXmlFileButton = new System.Windows.Forms.Button();
			this.ChatXmlFileLabel = new System.Windows.Forms.Label();
			this.ChatMsgTextBox = new System.Windows.Forms.TextBox();
			this.ChatMsgLabel = new System.Windows.Forms.Label();
			this.UploadPanel = new System.Windows.Forms.Panel();
			this.UploadLabel = new System.Windows.Forms.Label();
			this.UploadResetButton = new System.Windows.Forms.Button();
			this.UploadAcceptButton = new System.Windows.Forms.Button();
			this.UploadFolderButton = new System.Windows.Forms.Button();
			this.UploadFileButton = new System.Windows.Forms.Button();
			this.UploadFolderLabel = new System.Windows.Forms.Label();
			this.UploadFileLabel = new System.Windows.Forms.Label();
			this.UploadFolderTextBox = new System.Windows.Forms.TextBox();
			this.UploadFileTextBox = new System.Windows.Forms.TextBox();
			this.TorrentPanel = new System.Windows.Forms.Panel();
			this.TorrentLabel = new System.Windows.Forms.Label();
			this.ForumVTopicLabel = new System.Windows.Forms.Label();
			this.ForumNTopicLabel = new System.Windows.Forms.Label();
			this.ForumSessionLabel = new System.Windows.Forms.Label();
			this.ForumMainLabel = new System.Windows.Forms.Label();
			this.StatusTimer = new System.Windows.Forms.Timer(this.components);
			this.ForumPanel = new System.Windows.Forms.Panel();
			this.ForumLabel = new System.Windows.Forms.Label();
			this.ForumAcceptButton = new System.Windows.Forms.Button();
			this.ForumResetButton = new System.Windows.Forms.Button();
			this.ForumUploadButton = new System.Windows.Forms.Button();
			this.ForumVTopicButton = new System.Windows.Forms.Button();
			this.ForumNTopicButton = new System.Windows.Forms.Button();
			this.ForumSessionButton = new System.Windows.Forms.Button();
			this.ForumMainButton = new System.Windows.Forms.Button();
			this.ForumNumTopicTextBox = new System.Windows.Forms.TextBox();
			this.ForumNumReplyLabel = new System.Windows.Forms.Label();
			this.ForumNumTopicLabel = new System.Windows.Forms.Label();
			this.ForumUploadLabel = new System.Windows.Forms.Label();
			this.ForumUploadTextBox = new System.Windows.Forms.TextBox();
			this.ForumVTopicTextBox = new System.Windows.Forms.TextBox();
			this.ForumNTopicTextBox = new System.Windows.Forms.TextBox();
			this.ForumSessionTextBox = new System.Windows.Forms.TextBox();
			this.ForumMainTextBox = new System.Windows.Forms.TextBox();
			this.ForumNumReplyTextBox = new System.Windows.Forms.TextBox();
			this.FolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.MenuPanel.SuspendLayout();
			this.MainPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainPicture)).BeginInit();
			this.StatusPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.StatusGrid)).BeginInit();
			this.LogPanel.SuspendLayout();
			this.ServerPanel.SuspendLayout();
			this.ChatPanel.SuspendLayout();
			this.UploadPanel.SuspendLayout();
			this.TorrentPanel.SuspendLayout();
			this.ForumPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// MainButton
			// 
			this.MainButton.BackColor = System.Drawing.Color.Black;
			this.MainButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
			this.MainButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DarkGray;
			this.MainButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.MainButton.ForeColor = System.Drawing.Color.White;
			this.MainButton.Location = new System.Drawing.Point(3, 3);
			this.MainButton.Name = "MainButton";
			this.MainButton.Size = new System.Drawing.Size(75, 23);
			this.MainButton.TabIndex = 0;
			this.MainButton.Text = "Main";
			this.MainButton.UseVisualStyleBackColor = false;
			this.MainButton.Click += new System.EventHandler(this.MainButtonClick);
			// 
			// MenuPanel
			// 
			this.MenuPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.MenuPanel.Controls.Add(this.StartButton);
			this.MenuPanel.Controls.Add(this.StopButton);
			this.MenuPanel.Controls.Add(this.ForumButton);
			this.MenuPanel.Controls.Add(this.TorrentButton);
			this.MenuPanel.Controls.Add(this.UploadButton);
			this.MenuPanel.Controls.Add(this.ChatButton);
			this.MenuPanel.Controls.Add(this.ServerButton);
			this.MenuPanel.Controls.Add(this.LogButton);
			this.MenuPanel.Controls.Add(this.StatusButton);
			this.MenuPanel.Controls.Add(this.MainButton);
			this.MenuPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.MenuPanel.Location = new System.Drawing.Point(0, 0);
			this.MenuPanel.Name = "MenuPanel";
			this.MenuPanel.Size = new System.Drawing.Size(84, 573);
			this.MenuPanel.TabIndex = 0;
			// 
			// StartButton
			// 
			this.StartButton.BackColor = System.Drawing.Color.White;
			this.StartButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.StartButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
			this.StartButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.StartButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.StartButton.ForeColor = System.Drawing.Color.Black;
			this.StartButton.Location = new System.Drawing.Point(3, 516);
			this.StartButton.Name = "StartButton";
			this.StartButton.Size = new System.Drawing.Size(75, 23);
			this.StartButton.TabIndex = 0;
			this.StartButton.Text = "Start";
			this.StartButton.UseVisualStyleBackColor = false;
			this.StartButton.Click += new System.EventHandler(this.StartButtonClick);
			// 
			// StopButton
			// 
			this.StopButton.BackColor = System.Drawing.Color.White;
			this.StopButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.StopButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
			this.StopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.StopButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.StopButton.ForeColor = System.Drawing.Color.Black;
			this.StopButton.Location = new System.Drawing.Point(3, 545);
			this.StopButton.Name = "StopButton";
			this.StopButton.Size = new System.Drawing.Size(75, 23);
			this.StopButton.TabIndex = 0;
			this.StopButton.Text = "Stop";
			this.StopButton.UseVisualStyleBackColor = false;
			this.StopButton.Click += new System.EventHandler(this.StopButtonClick);
			// 
			// ForumButton
			// 
			this.ForumButton.BackColor = System.Drawing.Color.Black;
			this.ForumButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
			this.ForumButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DarkGray;
			this.ForumButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ForumButton.ForeColor = System.Drawing.Color.White;
			this.ForumButton.Location = new System.Drawing.Point(3, 177);
			this.ForumButton.Name = "ForumButton";
			this.ForumButton.Size = new System.Drawing.Size(75, 23);
			this.ForumButton.TabIndex = 0;
			this.ForumButton.Text = "Forum";
			this.ForumButton.UseVisualStyleBackColor = false;
			this.ForumButton.Click += new System.EventHandler(this.ForumButtonClick);
			// 
			// TorrentButton
			// 
			this.TorrentButton.BackColor = System.Drawing.Color.Black;
			this.TorrentButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
			this.TorrentButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DarkGray;
			this.TorrentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.TorrentButton.ForeColor = System.Drawing.Color.White;
			this.TorrentButton.Location = new System.Drawing.Point(3, 206);
			this.TorrentButton.Name = "TorrentButton";
			this.TorrentButton.Size = new System.Drawing.Size(75, 23);
			this.TorrentButton.TabIndex = 0;
			this.TorrentButton.Text = "Torrents";
			this.TorrentButton.UseVisualStyleBackColor = false;
			this.TorrentButton.Visible = false;
			this.TorrentButton.Click += new System.EventHandler(this.TorrentButtonClick);
			// 
			// UploadButton
			// 
			this.UploadButton.BackColor = System.Drawing.Color.Black;
			this.UploadButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
			this.UploadButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DarkGray;
			this.UploadButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.UploadButton.ForeColor = System.Drawing.Color.White;
			this.UploadButton.Location = new System.Drawing.Point(3, 148);
			this.UploadButton.Name = "UploadButton";
			this.UploadButton.Size = new System.Drawing.Size(75, 23);
			this.UploadButton.TabIndex = 0;
			this.UploadButton.Text = "Upload";
			this.UploadButton.UseVisualStyleBackColor = false;
			this.UploadButton.Click += new System.EventHandler(this.UploadButtonClick);
			// 
			// ChatButton
			// 
			this.ChatButton.BackColor = System.Drawing.Color.Black;
			this.ChatButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
			this.ChatButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DarkGray;
			this.ChatButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ChatButton.ForeColor = System.Drawing.Color.White;
			this.ChatButton.Location = new System.Drawing.Point(4, 119);
			this.ChatButton.Name = "ChatButton";
			this.ChatButton.Size = new System.Drawing.Size(75, 23);
			this.ChatButton.TabIndex = 0;
			this.ChatButton.Text = "Chat";
			this.ChatButton.UseVisualStyleBackColor = false;
			this.ChatButton.Click += new System.EventHandler(this.ChatButtonClick);
			// 
			// ServerButton
			// 
			this.ServerButton.BackColor = System.Drawing.Color.Black;
			this.ServerButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
			this.ServerButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DarkGray;
			this.ServerButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ServerButton.ForeColor = System.Drawing.Color.White;
			this.ServerButton.Location = new System.Drawing.Point(4, 90);
			this.ServerButton.Name = "ServerButton";
			this.ServerButton.Size = new System.Drawing.Size(75, 23);
			this.ServerButton.TabIndex = 0;
			this.ServerButton.Text = "Server";
			this.ServerButton.UseVisualStyleBackColor = false;
			this.ServerButton.Click += new System.EventHandler(this.WebserverButtonClick);
			// 
			// LogButton
			// 
			this.LogButton.BackColor = System.Drawing.Color.Black;
			this.LogButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
			this.LogButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DarkGray;
			this.LogButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.LogButton.ForeColor = System.Drawing.Color.White;
			this.LogButton.Location = new System.Drawing.Point(4, 61);
			this.LogButton.Name = "LogButton";
			this.LogButton.Size = new System.Drawing.Size(75, 23);
			this.LogButton.TabIndex = 0;
			this.LogButton.Text = "Logs";
			this.LogButton.UseVisualStyleBackColor = false;
			this.LogButton.Click += new System.EventHandler(this.LogButtonClick);
			// 
			// StatusButton
			// 
			this.StatusButton.BackColor = System.Drawing.Color.Black;
			this.StatusButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
			this.StatusButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DarkGray;
			this.StatusButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.StatusButton.ForeColor = System.Drawing.Color.White;
			this.StatusButton.Location = new System.Drawing.Point(3, 32);
			this.StatusButton.Name = "StatusButton";
			this.StatusButton.Size = new System.Drawing.Size(75, 23);
			this.StatusButton.TabIndex = 0;
			this.StatusButton.Text = "Status";
			this.StatusButton.UseVisualStyleBackColor = false;
			this.StatusButton.Click += new System.EventHandler(this.StatusButtonClick);
			// 
			// MainPanel
			// 
			this.MainPanel.Controls.Add(this.MainPicture);
			this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MainPanel.Location = new System.Drawing.Point(84, 0);
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Size = new System.Drawing.Size(708, 573);
			this.MainPanel.TabIndex = 1;
			// 
			// MainPicture
			// 
			this.MainPicture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.MainPicture.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MainPicture.Location = new System.Drawing.Point(0, 0);
			this.MainPicture.Name = "MainPicture";
			this.MainPicture.Size = new System.Drawing.Size(708, 573);
			this.MainPicture.TabIndex = 0;
			this.MainPicture.TabStop = false;
			// 
			// StatusPanel
			// 
			this.StatusPanel.Controls.Add(this.StatusGrid);
			this.StatusPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.StatusPanel.Location = new System.Drawing.Point(84, 0);
			this.StatusPanel.Name = "StatusPanel";
			this.StatusPanel.Size = new System.Drawing.Size(708, 573);
			this.StatusPanel.TabIndex = 2;
			this.StatusPanel.Visible = false;
			// 
			// StatusGrid
			// 
			this.StatusGrid.AllowNavigation = false;
			this.StatusGrid.AllowSorting = false;
			this.StatusGrid.AlternatingBackColor = System.Drawing.Color.WhiteSmoke;
			this.StatusGrid.BackColor = System.Drawing.Color.Gainsboro;
			this.StatusGrid.BackgroundColor = System.Drawing.Color.DarkGray;
			this.StatusGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.StatusGrid.CaptionBackColor = System.Drawing.Color.DimGray;
			this.StatusGrid.CaptionFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.StatusGrid.CaptionForeColor = System.Drawing.Color.Black;
			this.StatusGrid.CaptionText = "Status Table";
			this.StatusGrid.DataMember = "";
			this.StatusGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.StatusGrid.FlatMode = true;
			this.StatusGrid.Font = new System.Drawing.Font("Times New Roman", 9F);
			this.StatusGrid.ForeColor = System.Drawing.Color.Black;
			this.StatusGrid.GridLineColor = System.Drawing.Color.Silver;
			this.StatusGrid.HeaderBackColor = System.Drawing.Color.Black;
			this.StatusGrid.HeaderFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.StatusGrid.HeaderForeColor = System.Drawing.Color.White;
			this.StatusGrid.LinkColor = System.Drawing.Color.DarkSlateBlue;
			this.StatusGrid.Location = new System.Drawing.Point(0, 0);
			this.StatusGrid.Name = "StatusGrid";
			this.StatusGrid.ParentRowsBackColor = System.Drawing.Color.LightGray;
			this.StatusGrid.ParentRowsForeColor = System.Drawing.Color.Black;
			this.StatusGrid.ReadOnly = true;
			this.StatusGrid.RowHeadersVisible = false;
			this.StatusGrid.SelectionBackColor = System.Drawing.Color.Firebrick;
			this.StatusGrid.SelectionForeColor = System.Drawing.Color.White;
			this.StatusGrid.Size = new System.Drawing.Size(708, 573);
			this.StatusGrid.TabIndex = 0;
			this.StatusGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
									this.StatusTableStyle});
			// 
			// StatusTableStyle
			// 
			this.StatusTableStyle.AlternatingBackColor = System.Drawing.Color.Silver;
			this.StatusTableStyle.DataGrid = this.StatusGrid;
			this.StatusTableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
									this.IPColumn,
									this.TargetColumn,
									this.TypeColumn,
									this.StatusColumn,
									this.TimeColumn,
									this.PercentageColumn,
									this.RequestColumn,
									this.ResponseColumn,
									this.DownColumn,
									this.UpColumn,
									this.AddressColumn});
			this.StatusTableStyle.HeaderBackColor = System.Drawing.Color.Black;
			this.StatusTableStyle.HeaderForeColor = System.Drawing.Color.White;
			this.StatusTableStyle.LinkColor = System.Drawing.Color.DarkBlue;
			this.StatusTableStyle.MappingName = "ArrayList";
			this.StatusTableStyle.ReadOnly = true;
			this.StatusTableStyle.SelectionBackColor = System.Drawing.Color.Black;
			this.StatusTableStyle.SelectionForeColor = System.Drawing.Color.White;
			// 
			// IPColumn
			// 
			this.IPColumn.Format = "";
			this.IPColumn.FormatInfo = null;
			this.IPColumn.HeaderText = "IP";
			this.IPColumn.MappingName = "IP";
			this.IPColumn.Width = 90;
			// 
			// TargetColumn
			// 
			this.TargetColumn.Format = "";
			this.TargetColumn.FormatInfo = null;
			this.TargetColumn.HeaderText = "File";
			this.TargetColumn.MappingName = "TargetFile";
			this.TargetColumn.Width = 200;
			// 
			// TypeColumn
			// 
			this.TypeColumn.Format = "";
			this.TypeColumn.FormatInfo = null;
			this.TypeColumn.HeaderText = "Type";
			this.TypeColumn.MappingName = "Type";
			this.TypeColumn.Width = 50;
			// 
			// StatusColumn
			// 
			this.StatusColumn.Format = "";
			this.StatusColumn.FormatInfo = null;
			this.StatusColumn.HeaderText = "Status";
			this.StatusColumn.MappingName = "Status";
			this.StatusColumn.Width = 150;
			// 
			// TimeColumn
			// 
			this.TimeColumn.Format = "";
			this.TimeColumn.FormatInfo = null;
			this.TimeColumn.HeaderText = "Time";
			this.TimeColumn.MappingName = "Time";
			this.TimeColumn.Width = 150;
			// 
			// PercentageColumn
			// 
			this.PercentageColumn.Format = "";
			this.PercentageColumn.FormatInfo = null;
			this.PercentageColumn.HeaderText = "%";
			this.PercentageColumn.MappingName = "Percentage-";
			this.PercentageColumn.Width = 25;
			// 
			// RequestColumn
			// 
			this.RequestColumn.Format = "";
			this.RequestColumn.FormatInfo = null;
			this.RequestColumn.HeaderText = "Request";
			this.RequestColumn.MappingName = "RequestSize-";
			this.RequestColumn.Width = 50;
			// 
			// ResponseColumn
			// 
			this.ResponseColumn.Format = "";
			this.ResponseColumn.FormatInfo = null;
			this.ResponseColumn.HeaderText = "Response";
			this.ResponseColumn.MappingName = "ResponseSize-";
			this.ResponseColumn.Width = 50;
			// 
			// DownColumn
			// 
			this.DownColumn.Format = "";
			this.DownColumn.FormatInfo = null;
			this.DownColumn.HeaderText = "Down";
			this.DownColumn.MappingName = "DownSize-";
			this.DownColumn.Width = 50;
			// 
			// UpColumn
			// 
			this.UpColumn.Format = "";
			this.UpColumn.FormatInfo = null;
			this.UpColumn.HeaderText = "Up";
			this.UpColumn.MappingName = "UpSize-";
			this.UpColumn.Width = 50;
			// 
			// AddressColumn
			// 
			this.AddressColumn.Format = "";
			this.AddressColumn.FormatInfo = null;
			this.AddressColumn.HeaderText = "Addess";
			this.AddressColumn.MappingName = "Address-";
			this.AddressColumn.Width = 110;
			// 
			// LogPanel
			// 
			this.LogPanel.Controls.Add(this.LogTextBox);
			this.LogPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LogPanel.Location = new System.Drawing.Point(84, 0);
			this.LogPanel.Name = "LogPanel";
			this.LogPanel.Size = new System.Drawing.Size(708, 573);
			this.LogPanel.TabIndex = 3;
			this.LogPanel.Visible = false;
			// 
			// LogTextBox
			// 
			this.LogTextBox.BackColor = System.Drawing.Color.Black;
			this.LogTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.LogTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LogTextBox.ForeColor = System.Drawing.Color.White;
			this.LogTextBox.Location = new System.Drawing.Point(0, 0);
			this.LogTextBox.Name = "LogTextBox";
			this.LogTextBox.ReadOnly = true;
			this.LogTextBox.Size = new System.Drawing.Size(708, 573);
			this.LogTextBox.TabIndex = 0;
			this.LogTextBox.Text = "";
			// 
			// ServerPanel
			// 
			this.ServerPanel.BackColor = System.Drawing.Color.Black;
			this.ServerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ServerPanel.Controls.Add(this.ServerLabel);
			this.ServerPanel.Controls.Add(this.ServerHostTextBox);
			this.ServerPanel.Controls.Add(this.ServerPortTextBox);
			this.ServerPanel.Controls.Add(this.ServerHostLabel);
			this.ServerPanel.Controls.Add(this.ServerPortLabel);
			this.ServerPanel.Controls.Add(this.ServerPathTextBox);
			this.ServerPanel.Controls.Add(this.ServerPathLabel);
			this.ServerPanel.Controls.Add(this.ServerWwwPathButton);
			this.ServerPanel.Controls.Add(this.ServerWwwPathTextBox);
			this.ServerPanel.Controls.Add(this.ServerWwwPathLabel);
			this.ServerPanel.Controls.Add(this.ServerResetButton);
			this.ServerPanel.Controls.Add(this.ServerApplyButton);
			this.ServerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ServerPanel.Location = new System.Drawing.Point(84, 0);
			this.ServerPanel.Name = "ServerPanel";
			this.ServerPanel.Size = new System.Drawing.Size(708, 573);
			this.ServerPanel.TabIndex = 4;
			this.ServerPanel.Visible = false;
			// 
			// ServerLabel
			// 
			this.ServerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.ServerLabel.ForeColor = System.Drawing.Color.White;
			this.ServerLabel.Location = new System.Drawing.Point(5, 5);
			this.ServerLabel.Name = "ServerLabel";
			this.ServerLabel.Size = new System.Drawing.Size(706, 27);
			this.ServerLabel.TabIndex = 0;
			this.ServerLabel.Text = "Server Configuration Page.";
			// 
			// ServerHostTextBox
			// 
			this.ServerHostTextBox.BackColor = System.Drawing.Color.White;
			this.ServerHostTextBox.ForeColor = System.Drawing.Color.Black;
			this.ServerHostTextBox.Location = new System.Drawing.Point(100, 31);
			this.ServerHostTextBox.Name = "ServerHostTextBox";
			this.ServerHostTextBox.Size = new System.Drawing.Size(248, 20);
			this.ServerHostTextBox.TabIndex = 1;
			this.ServerHostTextBox.Text = "www.YourServer.com";
			// 
			// ServerPortTextBox
			// 
			this.ServerPortTextBox.Location = new System.Drawing.Point(100, 61);
			this.ServerPortTextBox.Name = "ServerPortTextBox";
			this.ServerPortTextBox.Size = new System.Drawing.Size(67, 20);
			this.ServerPortTextBox.TabIndex = 3;
			this.ServerPortTextBox.Text = "80";
			// 
			// ServerHostLabel
			// 
			this.ServerHostLabel.ForeColor = System.Drawing.Color.White;
			this.ServerHostLabel.Location = new System.Drawing.Point(20, 35);
			this.ServerHostLabel.Name = "ServerHostLabel";
			this.ServerHostLabel.Size = new System.Drawing.Size(69, 23);
			this.ServerHostLabel.TabIndex = 2;
			this.ServerHostLabel.Text = "Host Name:";
			// 
			// ServerPortLabel
			// 
			this.ServerPortLabel.ForeColor = System.Drawing.Color.White;
			this.ServerPortLabel.Location = new System.Drawing.Point(20, 65);
			this.ServerPortLabel.Name = "ServerPortLabel";
			this.ServerPortLabel.Size = new System.Drawing.Size(40, 23);
			this.ServerPortLabel.TabIndex = 1;
			this.ServerPortLabel.Text = "Port:";
			// 
			// ServerPathTextBox
			// 
			this.ServerPathTextBox.Enabled = false;
			this.ServerPathTextBox.Location = new System.Drawing.Point(100, 91);
			this.ServerPathTextBox.Name = "ServerPathTextBox";
			this.ServerPathTextBox.Size = new System.Drawing.Size(249, 20);
			this.ServerPathTextBox.TabIndex = 2;
			// 
			// ServerPathLabel
			// 
			this.ServerPathLabel.ForeColor = System.Drawing.Color.White;
			this.ServerPathLabel.Location = new System.Drawing.Point(20, 95);
			this.ServerPathLabel.Name = "ServerPathLabel";
			this.ServerPathLabel.Size = new System.Drawing.Size(96, 23);
			this.ServerPathLabel.TabIndex = 1;
			this.ServerPathLabel.Text = "System Path:";
			// 
			// ServerWwwPathButton
			// 
			this.ServerWwwPathButton.BackColor = System.Drawing.Color.White;
			this.ServerWwwPathButton.ForeColor = System.Drawing.Color.Black;
			this.ServerWwwPathButton.Location = new System.Drawing.Point(400, 121);
			this.ServerWwwPathButton.Name = "ServerWwwPathButton";
			this.ServerWwwPathButton.Size = new System.Drawing.Size(75, 23);
			this.ServerWwwPathButton.TabIndex = 3;
			this.ServerWwwPathButton.Text = "Browse";
			this.ServerWwwPathButton.UseVisualStyleBackColor = false;
			this.ServerWwwPathButton.Click += new System.EventHandler(this.ServerWwwPathButtonClick);
			// 
			// ServerWwwPathTextBox
			// 
			this.ServerWwwPathTextBox.Location = new System.Drawing.Point(100, 121);
			this.ServerWwwPathTextBox.Name = "ServerWwwPathTextBox";
			this.ServerWwwPathTextBox.Size = new System.Drawing.Size(249, 20);
			this.ServerWwwPathTextBox.TabIndex = 2;
			// 
			// ServerWwwPathLabel
			// 
			this.ServerWwwPathLabel.ForeColor = System.Drawing.Color.White;
			this.ServerWwwPathLabel.Location = new System.Drawing.Point(20, 125);
			this.ServerWwwPathLabel.Name = "ServerWwwPathLabel";
			this.ServerWwwPathLabel.Size = new System.Drawing.Size(74, 23);
			this.ServerWwwPathLabel.TabIndex = 1;
			this.ServerWwwPathLabel.Text = "Www Path:";
			// 
			// ServerResetButton
			// 
			this.ServerResetButton.BackColor = System.Drawing.Color.White;
			this.ServerResetButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.ServerResetButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
			this.ServerResetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ServerResetButton.Location = new System.Drawing.Point(630, 547);
			this.ServerResetButton.Name = "ServerResetButton";
			this.ServerResetButton.Size = new System.Drawing.Size(75, 23);
			this.ServerResetButton.TabIndex = 1;
			this.ServerResetButton.Text = "Reset";
			this.ServerResetButton.UseVisualStyleBackColor = false;
			this.ServerResetButton.Click += new System.EventHandler(this.ServerResetButtonClick);
			// 
			// ServerApplyButton
			// 
			this.ServerApplyButton.BackColor = System.Drawing.Color.White;
			this.ServerApplyButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.ServerApplyButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.ServerApplyButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
			this.ServerApplyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ServerApplyButton.ForeColor = System.Drawing.Color.Black;
			this.ServerApplyButton.Location = new System.Drawing.Point(550, 547);
			this.ServerApplyButton.Name = "ServerApplyButton";
			this.ServerApplyButton.Size = new System.Drawing.Size(75, 23);
			this.ServerApplyButton.TabIndex = 1;
			this.ServerApplyButton.Text = "Apply";
			this.ServerApplyButton.UseVisualStyleBackColor = false;
			this.ServerApplyButton.Click += new System.EventHandler(this.ServerApplyButtonClick);
			// 
			// ChatPanel
			// 
			this.ChatPanel.BackColor = System.Drawing.Color.Black;
			this.ChatPanel.Controls.Add(this.ChatLabel);
			this.ChatPanel.Controls.Add(this.ChatResetButton);
			this.ChatPanel.Controls.Add(this.ChatAcceptButton);
			this.ChatPanel.Controls.Add(this.ChatFileButton);
			this.ChatPanel.Controls.Add(this.ChatFileTextBox);
			this.ChatPanel.Controls.Add(this.ChatFileLabel);
			this.ChatPanel.Controls.Add(this.ChatXmlFileTextBox);
			this.ChatPanel.Controls.Add(this.ChatXmlFileButton);
			this.ChatPanel.Controls.Add(this.ChatXmlFileLabel);
			this.ChatPanel.Controls.Add(this.ChatMsgTextBox);
			this.ChatPanel.Controls.Add(this.ChatMsgLabel);
			this.ChatPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ChatPanel.Location = new System.Drawing.Point(84, 0);
			this.ChatPanel.Name = "ChatPanel";
			this.ChatPanel.Size = new System.Drawing.Size(708, 573);
			this.ChatPanel.TabIndex = 5;
			this.ChatPanel.Visible = false;
			// 
			// ChatLabel
			// 
			this.ChatLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.ChatLabel.ForeColor = System.Drawing.Color.White;
			this.ChatLabel.Location = new System.Drawing.Point(5, 5);
			this.ChatLabel.Name = "ChatLabel";
			this.ChatLabel.Size = new System.Drawing.Size(268, 22);
			this.ChatLabel.TabIndex = 0;
			this.ChatLabel.Text = "Chat Configuration Page.";
			// 
			// ChatResetButton
			// 
			this.ChatResetButton.BackColor = System.Drawing.Color.White;
			this.ChatResetButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.ChatResetButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.ChatResetButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
			this.ChatResetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ChatResetButton.Location = new System.Drawing.Point(630, 547);
			this.ChatResetButton.Name = "ChatResetButton";
			this.ChatResetButton.Size = new System.Drawing.Size(75, 23);
			this.ChatResetButton.TabIndex = 5;
			this.ChatResetButton.Text = "Reset";
			this.ChatResetButton.UseVisualStyleBackColor = false;
			this.ChatResetButton.Click += new System.EventHandler(this.ChatResetButtonClick);
			// 
			// ChatAcceptButton
			// 
			this.ChatAcceptButton.BackColor = System.Drawing.Color.White;
			this.ChatAcceptButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.ChatAcceptButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.ChatAcceptButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
			this.ChatAcceptButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ChatAcceptButton.Location = new System.Drawing.Point(550, 547);
			this.ChatAcceptButton.Name = "ChatAcceptButton";
			this.ChatAcceptButton.Size = new System.Drawing.Size(75, 23);
			this.ChatAcceptButton.TabIndex = 4;
			this.ChatAcceptButton.Text = "Accept";
			this.ChatAcceptButton.UseVisualStyleBackColor = false;
			this.ChatAcceptButton.Click += new System.EventHandler(this.ChatAcceptButtonClick);
			// 
			// ChatFileButton
			// 
			this.ChatFileButton.BackColor = System.Drawing.Color.White;
			this.ChatFileButton.ForeColor = System.Drawing.Color.Black;
			this.ChatFileButton.Location = new System.Drawing.Point(463, 28);
			this.ChatFileButton.Name = "ChatFileButton";
			this.ChatFileButton.Size = new System.Drawing.Size(75, 23);
			this.ChatFileButton.TabIndex = 6;
			this.ChatFileButton.Text = "Browse";
			this.ChatFileButton.UseVisualStyleBackColor = false;
			this.ChatFileButton.Click += new System.EventHandler(this.ChatFileButtonClick);
			// 
			// ChatFileTextBox
			// 
			this.ChatFileTextBox.Location = new System.Drawing.Point(143, 29);
			this.ChatFileTextBox.Name = "ChatFileTextBox";
			this.ChatFileTextBox.Size = new System.Drawing.Size(310, 20);
			this.ChatFileTextBox.TabIndex = 2;
			// 
			// ChatFileLabel
			// 
			this.ChatFileLabel.ForeColor = System.Drawing.Color.White;
			this.ChatFileLabel.Location = new System.Drawing.Point(21, 32);
			this.ChatFileLabel.Name = "ChatFileLabel";
			this.ChatFileLabel.Size = new System.Drawing.Size(116, 23);
			this.ChatFileLabel.TabIndex = 1;
			this.ChatFileLabel.Text = "Chat Template File: ";
			// 
			// ChatXmlFileTextBox
			// 
			this.ChatXmlFileTextBox.Location = new System.Drawing.Point(143, 59);
			this.ChatXmlFileTextBox.Name = "ChatXmlFileTextBox";
			this.ChatXmlFileTextBox.Size = new System.Drawing.Size(310, 20);
			this.ChatXmlFileTextBox.TabIndex = 3;
			// 
			// ChatXmlFileButton
			// 
			this.ChatXmlFileButton.BackColor = System.Drawing.Color.White;
			this.ChatXmlFileButton.ForeColor = System.Drawing.Color.Black;
			this.ChatXmlFileButton.Location = new System.Drawing.Point(463, 58);
			this.ChatXmlFileButton.Name = "ChatXmlFileButton";
			this.ChatXmlFileButton.Size = new System.Drawing.Size(75, 23);
			this.ChatXmlFileButton.TabIndex = 2;
			this.ChatXmlFileButton.Text = "Browse";
			this.ChatXmlFileButton.UseVisualStyleBackColor = false;
			this.ChatXmlFileButton.Click += new System.EventHandler(this.ChatXmlFileButtonClick);
			// 
			// ChatXmlFileLabel
			// 
			this.ChatXmlFileLabel.ForeColor = System.Drawing.Color.White;
			this.ChatXmlFileLabel.Location = new System.Drawing.Point(21, 62);
			this.ChatXmlFileLabel.Name = "ChatXmlFileLabel";
			this.ChatXmlFileLabel.Size = new System.Drawing.Size(95, 23);
			this.ChatXmlFileLabel.TabIndex = 1;
			this.ChatXmlFileLabel.Text = "Xml File: ";
			// 
			// ChatMsgTextBox
			// 
			this.ChatMsgTextBox.Location = new System.Drawing.Point(143, 89);
			this.ChatMsgTextBox.Name = "ChatMsgTextBox";
			this.ChatMsgTextBox.Size = new System.Drawing.Size(65, 20);
			this.ChatMsgTextBox.TabIndex = 2;
			// 
			// ChatMsgLabel
			// 
			this.ChatMsgLabel.ForeColor = System.Drawing.Color.White;
			this.ChatMsgLabel.Location = new System.Drawing.Point(21, 92);
			this.ChatMsgLabel.Name = "ChatMsgLabel";
			this.ChatMsgLabel.Size = new System.Drawing.Size(117, 23);
			this.ChatMsgLabel.TabIndex = 1;
			this.ChatMsgLabel.Text = "Number of messages:";
			// 
			// UploadPanel
			// 
			this.UploadPanel.BackColor = System.Drawing.Color.Black;
			this.UploadPanel.Controls.Add(this.UploadLabel);
			this.UploadPanel.Controls.Add(this.UploadResetButton);
			this.UploadPanel.Controls.Add(this.UploadAcceptButton);
			this.UploadPanel.Controls.Add(this.UploadFolderButton);
			this.UploadPanel.Controls.Add(this.UploadFileButton);
			this.UploadPanel.Controls.Add(this.UploadFolderLabel);
			this.UploadPanel.Controls.Add(this.UploadFileLabel);
			this.UploadPanel.Controls.Add(this.UploadFolderTextBox);
			this.UploadPanel.Controls.Add(this.UploadFileTextBox);
			this.UploadPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.UploadPanel.Location = new System.Drawing.Point(84, 0);
			this.UploadPanel.Name = "UploadPanel";
			this.UploadPanel.Size = new System.Drawing.Size(708, 573);
			this.UploadPanel.TabIndex = 6;
			this.UploadPanel.Visible = false;
			// 
			// UploadLabel
			// 
			this.UploadLabel.BackColor = System.Drawing.Color.Black;
			this.UploadLabel.ForeColor = System.Drawing.Color.White;
			this.UploadLabel.Location = new System.Drawing.Point(5, 5);
			this.UploadLabel.Name = "UploadLabel";
			this.UploadLabel.Size = new System.Drawing.Size(282, 21);
			this.UploadLabel.TabIndex = 0;
			this.UploadLabel.Text = "Upload Configuration Page.";
			// 
			// UploadResetButton
			// 
			this.UploadResetButton.BackColor = System.Drawing.Color.White;
			this.UploadResetButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.UploadResetButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.UploadResetButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
			this.UploadResetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.UploadResetButton.Location = new System.Drawing.Point(630, 547);
			this.UploadResetButton.Name = "UploadResetButton";
			this.UploadResetButton.Size = new System.Drawing.Size(75, 23);
			this.UploadResetButton.TabIndex = 5;
			this.UploadResetButton.Text = "Reset";
			this.UploadResetButton.UseVisualStyleBackColor = false;
			this.UploadResetButton.Click += new System.EventHandler(this.UploadResetButtonClick);
			// 
			// UploadAcceptButton
			// 
			this.UploadAcceptButton.BackColor = System.Drawing.Color.White;
			this.UploadAcceptButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.UploadAcceptButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.UploadAcceptButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
			this.UploadAcceptButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.UploadAcceptButton.Location = new System.Drawing.Point(550, 547);
			this.UploadAcceptButton.Name = "UploadAcceptButton";
			this.UploadAcceptButton.Size = new System.Drawing.Size(75, 23);
			this.UploadAcceptButton.TabIndex = 4;
			this.UploadAcceptButton.Text = "Accept";
			this.UploadAcceptButton.UseVisualStyleBackColor = false;
			this.UploadAcceptButton.Click += new System.EventHandler(this.UploadAcceptButtonClick);
			// 
			// UploadFolderButton
			// 
			this.UploadFolderButton.BackColor = System.Drawing.Color.White;
			this.UploadFolderButton.ForeColor = System.Drawing.Color.Black;
			this.UploadFolderButton.Location = new System.Drawing.Point(463, 58);
			this.UploadFolderButton.Name = "UploadFolderButton";
			this.UploadFolderButton.Size = new System.Drawing.Size(75, 23);
			this.UploadFolderButton.TabIndex = 2;
			this.UploadFolderButton.Text = "Browse";
			this.UploadFolderButton.UseVisualStyleBackColor = false;
			this.UploadFolderButton.Click += new System.EventHandler(this.UploadFolderButtonClick);
			// 
			// UploadFileButton
			// 
			this.UploadFileButton.BackColor = System.Drawing.Color.White;
			this.UploadFileButton.ForeColor = System.Drawing.Color.Black;
			this.UploadFileButton.Location = new System.Drawing.Point(463, 28);
			this.UploadFileButton.Name = "UploadFileButton";
			this.UploadFileButton.Size = new System.Drawing.Size(75, 23);
			this.UploadFileButton.TabIndex = 6;
			this.UploadFileButton.Text = "Browse";
			this.UploadFileButton.UseVisualStyleBackColor = false;
			this.UploadFileButton.Click += new System.EventHandler(this.UploadFileButtonClick);
			// 
			// UploadFolderLabel
			// 
			this.UploadFolderLabel.ForeColor = System.Drawing.Color.White;
			this.UploadFolderLabel.Location = new System.Drawing.Point(21, 62);
			this.UploadFolderLabel.Name = "UploadFolderLabel";
			this.UploadFolderLabel.Size = new System.Drawing.Size(95, 23);
			this.UploadFolderLabel.TabIndex = 1;
			this.UploadFolderLabel.Text = "Upload Folder: ";
			// 
			// UploadFileLabel
			// 
			this.UploadFileLabel.ForeColor = System.Drawing.Color.White;
			this.UploadFileLabel.Location = new System.Drawing.Point(21, 32);
			this.UploadFileLabel.Name = "UploadFileLabel";
			this.UploadFileLabel.Size = new System.Drawing.Size(116, 23);
			this.UploadFileLabel.TabIndex = 1;
			this.UploadFileLabel.Text = "Upload Template File: ";
			// 
			// UploadFolderTextBox
			// 
			this.UploadFolderTextBox.Location = new System.Drawing.Point(143, 59);
			this.UploadFolderTextBox.Name = "UploadFolderTextBox";
			this.UploadFolderTextBox.Size = new System.Drawing.Size(310, 20);
			this.UploadFolderTextBox.TabIndex = 3;
			// 
			// UploadFileTextBox
			// 
			this.UploadFileTextBox.Location = new System.Drawing.Point(143, 29);
			this.UploadFileTextBox.Name = "UploadFileTextBox";
			this.UploadFileTextBox.Size = new System.Drawing.Size(310, 20);
			this.UploadFileTextBox.TabIndex = 2;
			// 
			// TorrentPanel
			// 
			this.TorrentPanel.Controls.Add(this.TorrentLabel);
			this.TorrentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TorrentPanel.Location = new System.Drawing.Point(84, 0);
			this.TorrentPanel.Name = "TorrentPanel";
			this.TorrentPanel.Size = new System.Drawing.Size(708, 573);
			this.TorrentPanel.TabIndex = 7;
			this.TorrentPanel.Visible = false;
			// 
			// TorrentLabel
			// 
			this.TorrentLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TorrentLabel.Location = new System.Drawing.Point(0, 0);
			this.TorrentLabel.Name = "TorrentLabel";
			this.TorrentLabel.Size = new System.Drawing.Size(708, 573);
			this.TorrentLabel.TabIndex = 0;
			this.TorrentLabel.Text = "Torrent Configuration Page.";
			// 
			// ForumVTopicLabel
			// 
			this.ForumVTopicLabel.ForeColor = System.Drawing.Color.White;
			this.ForumVTopicLabel.Location = new System.Drawing.Point(21, 122);
			this.ForumVTopicLabel.Name = "ForumVTopicLabel";
			this.ForumVTopicLabel.Size = new System.Drawing.Size(116, 23);
			this.ForumVTopicLabel.TabIndex = 4;
			this.ForumVTopicLabel.Text = "ViewTopic Template:";
			// 
			// ForumNTopicLabel
			// 
			this.ForumNTopicLabel.ForeColor = System.Drawing.Color.White;
			this.ForumNTopicLabel.Location = new System.Drawing.Point(21, 92);
			this.ForumNTopicLabel.Name = "ForumNTopicLabel";
			this.ForumNTopicLabel.Size = new System.Drawing.Size(116, 23);
			this.ForumNTopicLabel.TabIndex = 3;
			this.ForumNTopicLabel.Text = "NewTopic Template:";
			// 
			// ForumSessionLabel
			// 
			this.ForumSessionLabel.ForeColor = System.Drawing.Color.White;
			this.ForumSessionLabel.Location = new System.Drawing.Point(21, 62);
			this.ForumSessionLabel.Name = "ForumSessionLabel";
			this.ForumSessionLabel.Size = new System.Drawing.Size(116, 23);
			this.ForumSessionLabel.TabIndex = 2;
			this.ForumSessionLabel.Text = "Session Template:";
			// 
			// ForumMainLabel
			// 
			this.ForumMainLabel.ForeColor = System.Drawing.Color.White;
			this.ForumMainLabel.Location = new System.Drawing.Point(21, 32);
			this.ForumMainLabel.Name = "ForumMainLabel";
			this.ForumMainLabel.Size = new System.Drawing.Size(116, 23);
			this.ForumMainLabel.TabIndex = 1;
			this.ForumMainLabel.Text = "MainPage Template:";
			// 
			// StatusTimer
			// 
			this.StatusTimer.Enabled = true;
			this.StatusTimer.Interval = 1000;
			this.StatusTimer.Tick += new System.EventHandler(this.Timer1Tick);
			// 
			// ForumPanel
			// 
			this.ForumPanel.BackColor = System.Drawing.Color.Black;
			this.ForumPanel.Controls.Add(this.ForumLabel);
			this.ForumPanel.Controls.Add(this.ForumAcceptButton);
			this.ForumPanel.Controls.Add(this.ForumResetButton);
			this.ForumPanel.Controls.Add(this.ForumUploadButton);
			this.ForumPanel.Controls.Add(this.ForumVTopicButton);
			this.ForumPanel.Controls.Add(this.ForumNTopicButton);
			this.ForumPanel.Controls.Add(this.ForumSessionButton);
			this.ForumPanel.Controls.Add(this.ForumMainButton);
			this.ForumPanel.Controls.Add(this.ForumNumTopicTextBox);
			this.ForumPanel.Controls.Add(this.ForumNumReplyLabel);
			this.ForumPanel.Controls.Add(this.ForumNumTopicLabel);
			this.ForumPanel.Controls.Add(this.ForumUploadLabel);
			this.ForumPanel.Controls.Add(this.ForumUploadTextBox);
			this.ForumPanel.Controls.Add(this.ForumVTopicTextBox);
			this.ForumPanel.Controls.Add(this.ForumNTopicTextBox);
			this.ForumPanel.Controls.Add(this.ForumSessionTextBox);
			this.ForumPanel.Controls.Add(this.ForumMainTextBox);
			this.ForumPanel.Controls.Add(this.ForumVTopicLabel);
			this.ForumPanel.Controls.Add(this.ForumNTopicLabel);
			this.ForumPanel.Controls.Add(this.ForumSessionLabel);
			this.ForumPanel.Controls.Add(this.ForumMainLabel);
			this.ForumPanel.Controls.Add(this.ForumNumReplyTextBox);
			this.ForumPanel.Location = new System.Drawing.Point(85, 0);
			this.ForumPanel.Name = "ForumPanel";
			this.ForumPanel.Size = new System.Drawing.Size(706, 573);
			this.ForumPanel.TabIndex = 1;
			this.ForumPanel.Visible = false;
			// 
			// ForumLabel
			// 
			this.ForumLabel.ForeColor = System.Drawing.Color.White;
			this.ForumLabel.Location = new System.Drawing.Point(5, 5);
			this.ForumLabel.Name = "ForumLabel";
			this.ForumLabel.Size = new System.Drawing.Size(273, 20);
			this.ForumLabel.TabIndex = 1;
			this.ForumLabel.Text = "Forum Configuration Page.";
			// 
			// ForumAcceptButton
			// 
			this.ForumAcceptButton.BackColor = System.Drawing.Color.White;
			this.ForumAcceptButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.ForumAcceptButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.ForumAcceptButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
			this.ForumAcceptButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ForumAcceptButton.ForeColor = System.Drawing.Color.Black;
			this.ForumAcceptButton.Location = new System.Drawing.Point(550, 547);
			this.ForumAcceptButton.Name = "ForumAcceptButton";
			this.ForumAcceptButton.Size = new System.Drawing.Size(75, 23);
			this.ForumAcceptButton.TabIndex = 9;
			this.ForumAcceptButton.Text = "Accept";
			this.ForumAcceptButton.UseVisualStyleBackColor = false;
			this.ForumAcceptButton.Click += new System.EventHandler(this.ForumAcceptButtonClick);
			// 
			// ForumResetButton
			// 
			this.ForumResetButton.BackColor = System.Drawing.Color.White;
			this.ForumResetButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.ForumResetButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.ForumResetButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
			this.ForumResetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ForumResetButton.Location = new System.Drawing.Point(630, 547);
			this.ForumResetButton.Name = "ForumResetButton";
			this.ForumResetButton.Size = new System.Drawing.Size(75, 23);
			this.ForumResetButton.TabIndex = 1;
			this.ForumResetButton.Text = "Reset";
			this.ForumResetButton.UseVisualStyleBackColor = false;
			this.ForumResetButton.Click += new System.EventHandler(this.ForumResetButtonClick);
			// 
			// ForumUploadButton
			// 
			this.ForumUploadButton.BackColor = System.Drawing.Color.White;
			this.ForumUploadButton.ForeColor = System.Drawing.Color.Black;
			this.ForumUploadButton.Location = new System.Drawing.Point(463, 148);
			this.ForumUploadButton.Name = "ForumUploadButton";
			this.ForumUploadButton.Size = new System.Drawing.Size(75, 23);
			this.ForumUploadButton.TabIndex = 9;
			this.ForumUploadButton.Text = "Browse";
			this.ForumUploadButton.UseVisualStyleBackColor = false;
			this.ForumUploadButton.Click += new System.EventHandler(this.ForumUploadButtonClick);
			// 
			// ForumVTopicButton
			// 
			this.ForumVTopicButton.BackColor = System.Drawing.Color.White;
			this.ForumVTopicButton.ForeColor = System.Drawing.Color.Black;
			this.ForumVTopicButton.Location = new System.Drawing.Point(463, 118);
			this.ForumVTopicButton.Name = "ForumVTopicButton";
			this.ForumVTopicButton.Size = new System.Drawing.Size(75, 23);
			this.ForumVTopicButton.TabIndex = 9;
			this.ForumVTopicButton.Text = "Browse";
			this.ForumVTopicButton.UseVisualStyleBackColor = false;
			this.ForumVTopicButton.Click += new System.EventHandler(this.ForumVTopicButtonClick);
			// 
			// ForumNTopicButton
			// 
			this.ForumNTopicButton.BackColor = System.Drawing.Color.White;
			this.ForumNTopicButton.ForeColor = System.Drawing.Color.Black;
			this.ForumNTopicButton.Location = new System.Drawing.Point(463, 88);
			this.ForumNTopicButton.Name = "ForumNTopicButton";
			this.ForumNTopicButton.Size = new System.Drawing.Size(75, 23);
			this.ForumNTopicButton.TabIndex = 9;
			this.ForumNTopicButton.Text = "Browse";
			this.ForumNTopicButton.UseVisualStyleBackColor = false;
			this.ForumNTopicButton.Click += new System.EventHandler(this.ForumNTopicButtonClick);
			// 
			// ForumSessionButton
			// 
			this.ForumSessionButton.BackColor = System.Drawing.Color.White;
			this.ForumSessionButton.ForeColor = System.Drawing.Color.Black;
			this.ForumSessionButton.Location = new System.Drawing.Point(463, 58);
			this.ForumSessionButton.Name = "ForumSessionButton";
			this.ForumSessionButton.Size = new System.Drawing.Size(75, 23);
			this.ForumSessionButton.TabIndex = 9;
			this.ForumSessionButton.Text = "Browse";
			this.ForumSessionButton.UseVisualStyleBackColor = false;
			this.ForumSessionButton.Click += new System.EventHandler(this.ForumSessionButtonClick);
			// 
			// ForumMainButton
			// 
			this.ForumMainButton.BackColor = System.Drawing.Color.White;
			this.ForumMainButton.ForeColor = System.Drawing.Color.Black;
			this.ForumMainButton.Location = new System.Drawing.Point(463, 28);
			this.ForumMainButton.Name = "ForumMainButton";
			this.ForumMainButton.Size = new System.Drawing.Size(75, 23);
			this.ForumMainButton.TabIndex = 9;
			this.ForumMainButton.Text = "Browse";
			this.ForumMainButton.UseVisualStyleBackColor = false;
			this.ForumMainButton.Click += new System.EventHandler(this.ForumMainButtonClick);
			// 
			// ForumNumTopicTextBox
			// 
			this.ForumNumTopicTextBox.Location = new System.Drawing.Point(143, 179);
			this.ForumNumTopicTextBox.Name = "ForumNumTopicTextBox";
			this.ForumNumTopicTextBox.Size = new System.Drawing.Size(100, 20);
			this.ForumNumTopicTextBox.TabIndex = 5;
			// 
			// ForumNumReplyLabel
			// 
			this.ForumNumReplyLabel.ForeColor = System.Drawing.Color.White;
			this.ForumNumReplyLabel.Location = new System.Drawing.Point(21, 212);
			this.ForumNumReplyLabel.Name = "ForumNumReplyLabel";
			this.ForumNumReplyLabel.Size = new System.Drawing.Size(116, 23);
			this.ForumNumReplyLabel.TabIndex = 8;
			this.ForumNumReplyLabel.Text = "Reply Per Page:";
			// 
			// ForumNumTopicLabel
			// 
			this.ForumNumTopicLabel.ForeColor = System.Drawing.Color.White;
			this.ForumNumTopicLabel.Location = new System.Drawing.Point(21, 182);
			this.ForumNumTopicLabel.Name = "ForumNumTopicLabel";
			this.ForumNumTopicLabel.Size = new System.Drawing.Size(116, 23);
			this.ForumNumTopicLabel.TabIndex = 7;
			this.ForumNumTopicLabel.Text = "Topics Per Page:";
			// 
			// ForumUploadLabel
			// 
			this.ForumUploadLabel.ForeColor = System.Drawing.Color.White;
			this.ForumUploadLabel.Location = new System.Drawing.Point(21, 152);
			this.ForumUploadLabel.Name = "ForumUploadLabel";
			this.ForumUploadLabel.Size = new System.Drawing.Size(116, 23);
			this.ForumUploadLabel.TabIndex = 6;
			this.ForumUploadLabel.Text = "Upload Template:";
			// 
			// ForumUploadTextBox
			// 
			this.ForumUploadTextBox.Location = new System.Drawing.Point(143, 149);
			this.ForumUploadTextBox.Name = "ForumUploadTextBox";
			this.ForumUploadTextBox.Size = new System.Drawing.Size(310, 20);
			this.ForumUploadTextBox.TabIndex = 5;
			// 
			// ForumVTopicTextBox
			// 
			this.ForumVTopicTextBox.Location = new System.Drawing.Point(143, 119);
			this.ForumVTopicTextBox.Name = "ForumVTopicTextBox";
			this.ForumVTopicTextBox.Size = new System.Drawing.Size(310, 20);
			this.ForumVTopicTextBox.TabIndex = 5;
			// 
			// ForumNTopicTextBox
			// 
			this.ForumNTopicTextBox.Location = new System.Drawing.Point(143, 89);
			this.ForumNTopicTextBox.Name = "ForumNTopicTextBox";
			this.ForumNTopicTextBox.Size = new System.Drawing.Size(310, 20);
			this.ForumNTopicTextBox.TabIndex = 5;
			// 
			// ForumSessionTextBox
			// 
			this.ForumSessionTextBox.Location = new System.Drawing.Point(143, 59);
			this.ForumSessionTextBox.Name = "ForumSessionTextBox";
			this.ForumSessionTextBox.Size = new System.Drawing.Size(310, 20);
			this.ForumSessionTextBox.TabIndex = 5;
			// 
			// ForumMainTextBox
			// 
			this.ForumMainTextBox.Location = new System.Drawing.Point(143, 29);
			this.ForumMainTextBox.Name = "ForumMainTextBox";
			this.ForumMainTextBox.Size = new System.Drawing.Size(310, 20);
			this.ForumMainTextBox.TabIndex = 5;
			// 
			// ForumNumReplyTextBox
			// 
			this.ForumNumReplyTextBox.Location = new System.Drawing.Point(143, 209);
			this.ForumNumReplyTextBox.Name = "ForumNumReplyTextBox";
			this.ForumNumReplyTextBox.Size = new System.Drawing.Size(100, 20);
			this.ForumNumReplyTextBox.TabIndex = 1;
			// 
			// OpenFileDialog
			// 
			this.OpenFileDialog.FileName = "OpenFileDialog";
			this.OpenFileDialog.Filter = "Html file(*.html;*.htm)|*.html;*.htm|Xml File (*.xml)|*.xml|All File (*.*) |*.*";
			this.OpenFileDialog.ReadOnlyChecked = true;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.Controls.Add(this.TorrentPanel);
			this.Controls.Add(this.UploadPanel);
			this.Controls.Add(this.ChatPanel);
			this.Controls.Add(this.ServerPanel);
			this.Controls.Add(this.LogPanel);
			this.Controls.Add(this.StatusPanel);
			this.Controls.Add(this.MainPanel);
			this.Controls.Add(this.MenuPanel);
			this.Controls.Add(this.ForumPanel);
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Text = "Webserver";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
			this.Load += new System.EventHandler(this.MainFormLoad);
			this.MenuPanel.ResumeLayout(false);
			this.MainPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.MainPicture)).EndInit();
			this.StatusPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.StatusGrid)).EndInit();
			this.LogPanel.ResumeLayout(false);
			this.ServerPanel.ResumeLayout(false);
			this.ServerPanel.PerformLayout();
			this.ChatPanel.ResumeLayout(false);
			this.ChatPanel.PerformLayout();
			this.UploadPanel.ResumeLayout(false);
			this.UploadPanel.PerformLayout();
			this.TorrentPanel.ResumeLayout(false);
			this.ForumPanel.ResumeLayout(false);
			this.ForumPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		
		private System.Windows.Forms.TextBox ForumNumReplyTextBox;
		private System.Windows.Forms.Button ForumAcceptButton;
		private System.Windows.Forms.Button ForumUploadButton;
		private System.Windows.Forms.TextBox ForumNumTopicTextBox;
		private System.Windows.Forms.Label ForumNumReplyLabel;
		private System.Windows.Forms.Label ForumNumTopicLabel;
		private System.Windows.Forms.Label ForumUploadLabel;
		private System.Windows.Forms.TextBox ForumUploadTextBox;
		private System.Windows.Forms.Button ForumResetButton;
		private System.Windows.Forms.Label ForumVTopicLabel;
		private System.Windows.Forms.Label ForumNTopicLabel;
		private System.Windows.Forms.Label ForumSessionLabel;
		private System.Windows.Forms.Label ForumMainLabel;
		private System.Windows.Forms.Button ForumVTopicButton;
		private System.Windows.Forms.Button ForumNTopicButton;
		private System.Windows.Forms.Button ForumSessionButton;
		private System.Windows.Forms.Button ForumMainButton;
		private System.Windows.Forms.TextBox ForumVTopicTextBox;
		private System.Windows.Forms.TextBox ForumNTopicTextBox;
		private System.Windows.Forms.TextBox ForumSessionTextBox;
		private System.Windows.Forms.TextBox ForumMainTextBox;
		private System.Windows.Forms.Button UploadFolderButton;
		private System.Windows.Forms.Label UploadFolderLabel;
		private System.Windows.Forms.TextBox UploadFolderTextBox;
		private System.Windows.Forms.Button UploadAcceptButton;
		private System.Windows.Forms.Button UploadResetButton;
		private System.Windows.Forms.TextBox UploadFileTextBox;
		private System.Windows.Forms.Label UploadFileLabel;
		private System.Windows.Forms.Button UploadFileButton;
		private System.Windows.Forms.Label ChatMsgLabel;
		private System.Windows.Forms.TextBox ChatMsgTextBox;
		private System.Windows.Forms.Label ChatXmlFileLabel;
		private System.Windows.Forms.Button ChatXmlFileButton;
		private System.Windows.Forms.TextBox ChatXmlFileTextBox;
		private System.Windows.Forms.OpenFileDialog OpenFileDialog;
		private System.Windows.Forms.Button ChatAcceptButton;
		private System.Windows.Forms.Button ChatResetButton;
		private System.Windows.Forms.Label ChatFileLabel;
		private System.Windows.Forms.TextBox ChatFileTextBox;
		private System.Windows.Forms.Button ChatFileButton;
		private System.Windows.Forms.Button ServerResetButton;
		private System.Windows.Forms.Button ServerApplyButton;
		private System.Windows.Forms.FolderBrowserDialog FolderBrowserDialog;
		private System.Windows.Forms.TextBox ServerWwwPathTextBox;
		private System.Windows.Forms.Label ServerWwwPathLabel;
		private System.Windows.Forms.Button ServerWwwPathButton;
		private System.Windows.Forms.Label ForumLabel;
		private System.Windows.Forms.Timer StatusTimer;
		private System.Windows.Forms.Panel ForumPanel;
		private System.Windows.Forms.Button ForumButton;
		private System.Windows.Forms.Label ServerPathLabel;
		private System.Windows.Forms.TextBox ServerPathTextBox;
		private System.Windows.Forms.Label ServerLabel;
		private System.Windows.Forms.TextBox ServerHostTextBox;
		private System.Windows.Forms.Label ServerPortLabel;
		private System.Windows.Forms.Label ServerHostLabel;
		private System.Windows.Forms.TextBox ServerPortTextBox;
		private System.Windows.Forms.DataGridTextBoxColumn AddressColumn;
		protected System.Windows.Forms.DataGridTextBoxColumn UpColumn;
		protected System.Windows.Forms.DataGridTextBoxColumn DownColumn;
		protected System.Windows.Forms.DataGridTextBoxColumn ResponseColumn;
		protected System.Windows.Forms.DataGridTextBoxColumn RequestColumn;
		protected System.Windows.Forms.DataGridTextBoxColumn PercentageColumn;
		protected System.Windows.Forms.DataGridTextBoxColumn TimeColumn;
		protected System.Windows.Forms.DataGridTextBoxColumn StatusColumn;
		protected System.Windows.Forms.DataGridTextBoxColumn TypeColumn;
		protected System.Windows.Forms.DataGridTextBoxColumn TargetColumn;
		protected System.Windows.Forms.DataGridTextBoxColumn IPColumn;
		private System.Windows.Forms.PictureBox MainPicture;
		protected System.Windows.Forms.DataGridTableStyle StatusTableStyle;
		private System.Windows.Forms.Label TorrentLabel;
		public System.Windows.Forms.RichTextBox LogTextBox;
		private System.Windows.Forms.Panel TorrentPanel;
		private System.Windows.Forms.Label UploadLabel;
		private System.Windows.Forms.Panel UploadPanel;
		private System.Windows.Forms.Label ChatLabel;
		private System.Windows.Forms.Panel ChatPanel;
		private System.Windows.Forms.Panel ServerPanel;
		private System.Windows.Forms.Panel LogPanel;
		private MyDataGrid StatusGrid;
		private System.Windows.Forms.Panel StatusPanel;
		private System.Windows.Forms.Panel MainPanel;
		private System.Windows.Forms.Button ServerButton;
		private System.Windows.Forms.Panel MenuPanel;
		private System.Windows.Forms.Button StatusButton;
		private System.Windows.Forms.Button MainButton;
		private System.Windows.Forms.Button StartButton;
		private System.Windows.Forms.Button StopButton;
		private System.Windows.Forms.Button TorrentButton;
		private System.Windows.Forms.Button UploadButton;
		private System.Windows.Forms.Button ChatButton;
		private System.Windows.Forms.Button LogButton;		
	}
}

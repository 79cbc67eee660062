/*
 * A WinForms user control that shows stamp definitions in a single-selection details list with two
 * groups, one for predefined (system) stamps and one for recently used stamps. Callers fill it
 * with Add, clear either group with the matching Remove method, and read or set the selection by
 * file path, which each item keeps in its Tag. Add and both Remove methods move themselves onto
 * the UI thread through Invoke when they are called from another thread. Clicks on the inner list
 * are raised again as this control's own Click event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
    public class StampDefinitionListView : UserControl
    {
         /// <summary>
         /// These delegates match the signatures of Add and the parameterless Remove methods, so
         /// those methods can pass themselves to Invoke.
         /// </summary>
         private delegate void AddDelegate(StampDefinition stampDef, string path, bool systemStamp);
         private delegate void VoidDelegate();

        private ListView listView;
        private ColumnHeader chName;
        private ColumnHeader chDescription;
        private ColumnHeader chAuthor;
        private System.ComponentModel.IContainer components;
        private ImageList imageList1;
        private ListViewGroup lvgSystemStamps;
        private ListViewGroup lvgRecentStamps;

        public StampDefinitionListView()
        {
            InitializeComponent();
            // The groups are created after InitializeComponent because the list must exist first,
            // and the Add and Remove methods compare each item's Group against these two
            // references.
            lvgSystemStamps = listView.Groups.Add("lvgSystemStamps", "Predefined stamp definition");
            lvgRecentStamps = listView.Groups.Add("lvgRecentStamps", "Recently used stamp definitions");
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StampDefinitionListView));
            this.listView = new System.Windows.Forms.ListView();
            this.chDescription = new System.Windows.Forms.ColumnHeader();
            this.chAuthor = new System.Windows.Forms.ColumnHeader();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDescription,
            this.chAuthor,
            this.chName});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(416, 312);
            this.listView.SmallImageList = this.imageList1;
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.Click += new System.EventHandler(this.listView_Click);
            // 
            // chDescription
            // 
            this.chDescription.Text = "Description";
            this.chDescription.Width = 120;
            // 
            // chAuthor
            // 
            this.chAuthor.Text = "Author";
            this.chAuthor.Width = 120;
            // 
            // chName
            // 
            this.chName.Text = "File name";
            this.chName.Width = 120;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            // 
            // StampDefinitionListView
            // 
            this.Controls.Add(this.listView);
            this.Name = "StampDefinitionListView";
            this.Size = new System.Drawing.Size(416, 312);
            this.ResumeLayout(false);

        }
        #endregion

        public void Add(StampDefinition stampdef, string path, bool systemStamp)
        {
            if( this.InvokeRequired )
            {
                this.Invoke( new AddDelegate(this.Add), new object[] { stampdef, path, systemStamp } );
                return;
            }

            // The item text fills the Description column, and the two subitems fill Author and
            // then File name, in the order the columns were added.
            ListViewItem item = listView.Items.Add(stampdef.StampInformation.Description);
            item.Group = (systemStamp ? lvgSystemStamps : lvgRecentStamps);
            item.SubItems.Add(stampdef.StampInformation.Author);
            // System stamps show an empty file name, but their path is still kept in Tag, so
            // SelectedDefinitionPath works for them too.
            item.SubItems.Add(systemStamp ? string.Empty : path);
            item.Tag = path;
            item.ImageIndex = 0;
        }

        public void RemoveSystemStamps()
        {
            if( this.InvokeRequired )
            {
                this.Invoke( new VoidDelegate(this.RemoveSystemStamps) );
                return;
            }

            // BeginUpdate and EndUpdate stop the list from repainting after each removal.
            this.listView.BeginUpdate();
            // The index moves forward only when nothing is removed, because RemoveAt shifts later
            // items down. For example, with items System, System, Recent, both System items are
            // removed at index 0, Recent then moves to index 0, and i becomes 1, which ends the
            // loop.
            for (int i = 0; i < listView.Items.Count; )
            {
                if (listView.Items[i].Group == lvgSystemStamps)
                {
                    listView.Items.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            this.listView.EndUpdate();
        }

        public void RemoveRecentStamps()
        {
            if( this.InvokeRequired )
            {
                this.Invoke( new VoidDelegate(this.RemoveRecentStamps) );
                return;
            }

            this.listView.BeginUpdate();
            // This loop uses the same rule: the index moves forward only when the current item is
            // kept.
            for (int i = 0; i < listView.Items.Count;)
            {
                if (listView.Items[i].Group == lvgRecentStamps)
                {
                    listView.Items.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            this.listView.EndUpdate();
        }

        public int Count
        {
            get { return listView.Items.Count; }
        }

        private void listView_Click(object sender, EventArgs e)
        {
            // Hosts subscribe to this control's Click event, not to the inner list.
            this.OnClick(e);
        }

        public bool ShowFilePath
        {
            get
            {
                // The file path is shown exactly when the chName column is in the list's column
                // collection.
                return this.listView.Columns.Contains(this.chName);
            }
            set
            {
                bool showFilePath = this.ShowFilePath;
                // The column is changed only when the state actually changes, so chName is never
                // added twice or removed when it is absent.
                if (value != showFilePath)
                {
                    if (value)
                    {
                        this.listView.Columns.Add(this.chName);
                    }
                    else
                    {
                        this.listView.Columns.Remove(this.chName);
                    }
                }
            }
        }

        public string SelectedDefinitionPath
        {
            get
            {
                if (listView.SelectedItems.Count > 0)
                {
                    // MultiSelect is off, so at most one item is selected. The result is null when
                    // nothing is selected.
                    return listView.SelectedItems[0].Tag as string;
                }

                return null;
            }
            set
            {
                // Each item is selected only if its Tag equals the given path, so a path that
                // matches no item clears the selection.
                foreach (ListViewItem item in listView.Items)
                {
                    string path = item.Tag as string;
                    item.Selected = (path == value);
                }
            }
        }

        public bool SelectedDefinitionIsSystem
        {
            get
            {
                return listView.SelectedItems.Count > 0 && listView.SelectedItems[0].Group == lvgSystemStamps;
            }
        }
    }
}

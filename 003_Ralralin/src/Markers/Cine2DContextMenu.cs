using System;
using System.Text;
using System.Windows.Forms;
using Ralralin.DocClasses.Markers_Classes;

namespace Ralralin.Document_Forms.Markers
{
    /// <summary>
    /// Class that builds the context menu (menu appears when you make a right click an image)
    /// It is similar to CineContextMenu (base class).
    /// </summary>
    public class Cine2DContextMenu : CineContextMenu
    {
        private ToolStripMenuItem markerMenu;
        private ToolStripMenuItem clearNumbersBeforeMarkerItem;
        private ToolStripMenuItem clearNumbersAfterMarkerItem;
        private ToolStripMenuItem numberBottomUpItem;
        private ToolStripMenuItem numberTopDownItem;
        private ToolStripMenuItem trackBeforeItem;
        private ToolStripMenuItem trackAfterItem;
        private ToolStripMenuItem clearNumbersItem;
        private ToolStripMenuItem trackMenu;

        /// <summary>
        ///  Cine2DContextMenu Constructor
        /// </summary>
        /// <param name="cineContainer"></param>
        /// <param name="document"></param>
        public Cine2DContextMenu(ICineContainer cineContainer, CDocument document)
            : base(cineContainer, document)
        {
        }


        /// <summary>
        /// Call the base class to build the marker menu and it adds the rename menu
        /// </summary>
        /// <param name="marker"></param>
        /// <param name="markerClick"></param>
        protected override void BuildMarkerMenu(Marker marker, bool markerClick)
        {
            // The base menu is built first, so the rename menu is appended after its items.
            base.BuildMarkerMenu(marker, markerClick);

            // Renaming is offered only when the right click hit a marker.
            if (markerClick == true)
            {
                AddRenameMarkerMenu(marker);
            }

            // The container's Ctrl/Shift key state is cleared after every build, whether or not a
            // marker was clicked.
            cineContainer.CtrlShiftKeysClear();

        }

        /// <summary>
        /// Adds the renumber menu items for the marker to rename.
        /// An item for the number 0 and a separator are added before the items of the base class.
        /// </summary>
        /// <param name="renumMarkerMenuItem"></param>
        /// <param name="markerToRename"></param>
        /// <param name="negativeNumbers"></param>
        protected override void AddRenameMarkerMenuItems(ToolStripMenuItem renumMarkerMenuItem, Marker markerToRename, bool negativeNumbers)
        {
            // The zero entry carries a new Marker rather than an existing one. The marker being
            // renumbered is passed through MarkerToRename instead.
            var zeroMarkerMenuItem = new MarkerMenuItem(new Marker(), "0");
            zeroMarkerMenuItem.Click += setMarkerNumMenuItem_Click;
            zeroMarkerMenuItem.MarkerToRename = markerToRename;
            // Checked only when the marker being renamed already has number 0.
            zeroMarkerMenuItem.Checked = markerToRename.Number == 0;

            // The zero entry and a separator go in before the base items, so the list reads 0,
            // separator, then the entries added by the base class.
            renumMarkerMenuItem.DropDownItems.Add(zeroMarkerMenuItem);
            renumMarkerMenuItem.DropDownItems.Add(new ToolStripSeparator());
            base.AddRenameMarkerMenuItems(renumMarkerMenuItem, markerToRename, negativeNumbers);
        }

        #region Track menu

        /// <summary>
        /// Creates the menu to let the user do predefined operation (set of operations) over markers to track the images
        /// This means selected on or more markers to find the image matching the positions of the markers along time
        /// </summary>
        protected override void BuildTrackingMenu()
        {
            // The submenu and its items are created only on the first call. Later calls add the
            // same cached markerMenu again, so each Click handler is attached exactly once.
            if (markerMenu == null)
            {
                markerMenu = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "ZeroMarkersFunctions"));
                markerMenu.Image = Resources.IconMarker;

                if (clearNumbersBeforeMarkerItem == null)
                {
                    clearNumbersBeforeMarkerItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "RemoveMarkersBefore"));
                    clearNumbersBeforeMarkerItem.Click += clearNumbersBeforeMarkerItem_Click;
                }
                markerMenu.DropDownItems.Add(clearNumbersBeforeMarkerItem);

                if (clearNumbersAfterMarkerItem == null)
                {
                    // Despite the field name, this item shows the RemoveMarkersAll text and its
                    // handler calls ApplyClearNumsAll, so it acts on all markers.
                    clearNumbersAfterMarkerItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "RemoveMarkersAll"));
                    clearNumbersAfterMarkerItem.Click += clearNumbersAfterMarkerItem_Click;
                }
                markerMenu.DropDownItems.Add(clearNumbersAfterMarkerItem);

                if (clearNumbersItem == null)
                {
                    // This item shows the RemoveMarkersAfter text and triggers ApplyClearNumsAfter
                    // through clearNumbersItem_Click.
                    clearNumbersItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "RemoveMarkersAfter"));
                    clearNumbersItem.Click += clearNumbersItem_Click;
                }
                markerMenu.DropDownItems.Add(clearNumbersItem);

                // Separator
                markerMenu.DropDownItems.Add(new ToolStripSeparator());

                if (numberTopDownItem == null)
                {
                    numberTopDownItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "TopDown"));
                    numberTopDownItem.Click += NumberTopDownItem_Click;
                }
                markerMenu.DropDownItems.Add(numberTopDownItem);

                if (numberBottomUpItem == null)
                {
                    numberBottomUpItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "BottomUp"));
                    numberBottomUpItem.Click += NumberBottomUpItem_Click;
                }
                markerMenu.DropDownItems.Add(numberBottomUpItem);

                // Separator
                markerMenu.DropDownItems.Add(new ToolStripSeparator());

                if (trackBeforeItem == null)
                {
                    trackBeforeItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "TrackBefore"));
                    trackBeforeItem.Click += trackBeforeItem_Click;
                }
                markerMenu.DropDownItems.Add(trackBeforeItem);

                if (trackAfterItem == null)
                {
                    // Despite the field name, this item shows the TrackAll text and is wired to
                    // trackAllItem_Click.
                    trackAfterItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "TrackAll"));
                    trackAfterItem.Click += trackAllItem_Click;
                }
                markerMenu.DropDownItems.Add(trackAfterItem);

                if (trackMenu == null)
                {
                    // trackMenu is a plain item, not a submenu. It shows the TrackAfter text and
                    // runs trackAfterItem_Click.
                    trackMenu = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "TrackAfter"));
                    trackMenu.Click += trackAfterItem_Click;
                }
                markerMenu.DropDownItems.Add(trackMenu);
            }

            // Runs on every call, whether or not the submenu was built during this call.
            Items.Add(markerMenu);
        }
        
        /// <summary>
        /// Fourth level menu operation for tracking markers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearNumbersBeforeMarkerItem_Click(object sender, EventArgs e)
        {
            // With no container the click does nothing. The same guard is repeated in every
            // handler below.
            if (cineContainer != null)
            {
                cineContainer.ApplyClearNumsBefore();
            }
        }

        /// <summary>
        /// Fourth level menu operation for tracking markers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearNumbersAfterMarkerItem_Click(object sender, EventArgs e)
        {
            if (cineContainer != null)
            {
                cineContainer.ApplyClearNumsAll();
            }
        }

        /// <summary>
        /// Fourth level menu operation for tracking markers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearNumbersItem_Click(object sender, EventArgs e)
        {
            if (cineContainer != null)
            {
                cineContainer.ApplyClearNumsAfter();
            }
        }

        /// <summary>
        /// Fourth level menu operation for tracking markers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumberTopDownItem_Click(object sender, EventArgs e)
        {
            if (cineContainer != null)
            {
                cineContainer.NumberTopDown();
            }
        }

        /// <summary>
        /// Fourth level menu operation for tracking markers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumberBottomUpItem_Click(object sender, EventArgs e)
        {
            if (cineContainer != null)
            {
                // The "BottomUp" item maps to NumberDownTop on the container.
                cineContainer.NumberDownTop();
            }
        }
      
        /// <summary>
        /// Fourth level menu operation for tracking markers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackBeforeItem_Click(object sender, EventArgs e)
        {
            if (cineContainer != null)
            {
                cineContainer.TrackBefore();
            }
        }

        /// <summary>
        /// Fourth level menu operation for tracking markers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackAllItem_Click(object sender, EventArgs e)
        {
            if (cineContainer != null)
            {
                cineContainer.TrackAll();
            }
        }

        /// <summary>
        /// Fourth level menu operation for tracking markers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackAfterItem_Click(object sender, EventArgs e)
        {
            if (cineContainer != null)
            {
                cineContainer.TrackAfter();
            }
        }
        #endregion
    }

    /// <summary>
    /// Helper class that haves more overhead properties than the general menu item
    /// </summary>
    public partial class MarkerMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// marker is the entry's own marker, and markerToRename is the marker the click applies to.
        /// They can differ, as with the zero entry built in Cine2DContextMenu.
        /// </summary>
        private Marker marker;
        private Marker markerToRename;
        /// <summary>
        /// Untyped payload that this class stores but never reads.
        /// </summary>
        private object info;

        /// <summary>
        /// Simple constructor to call a base class to handle the item
        /// </summary>
        /// <param name="marker"></param>
        /// <param name="textItem"></param>
        public MarkerMenuItem(Marker marker, string textItem)
            : base(textItem)
        {
            this.marker = marker;
        }

        /// <summary>
        /// Marker property
        /// </summary>
        public Marker Marker
        {
            get { return marker; }
            set { marker = value; }
        }

        /// <summary>
        /// Markert to Rename property
        /// </summary>
        public Marker MarkerToRename
        {
            get { return markerToRename; }
            set { markerToRename = value; }
        }

        /// <summary>
        /// Info property
        /// </summary>
        public object Info
        {
            get { return info; }
            set { info = value; }
        }
    }

    /// <summary>
    /// Helper class that haves more overhead properties than the general menu item
    /// </summary>
    public class BatonMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Same shape as MarkerMenuItem, holding a Baton instead of a Marker.
        /// </summary>
        private Baton baton;
        /// <summary>
        /// Untyped payload that this class stores but never reads.
        /// </summary>
        private object info;

        /// <summary>
        /// Constructor to init base class with baton
        /// </summary>
        /// <param name="baton"></param>
        /// <param name="textItem"></param>
        public BatonMenuItem(Baton baton, string textItem)
            : base(textItem)
        {
            this.baton = baton;
        }

        /// <summary>
        /// Property of item with baton
        /// </summary>
        public Baton Baton
        {
            get { return baton; }
            set { baton = value; }
        }

        /// <summary>
        /// Info property
        /// </summary>
        public object Info
        {
            get { return info; }
            set { info = value; }
        }
    }

}

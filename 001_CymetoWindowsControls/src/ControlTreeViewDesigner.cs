/*
 * Supplies design-time support for ControlTreeView: a smart-tag panel with a single Dock Style
 * entry, services fetched once the designer is attached to its component, and removal of the dock
 * adorner from the behavior service on dispose. The action list reads the control's Dock directly
 * but writes it through the component's property descriptor.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Design;

namespace Cymeto.Windows.Controls
{
    /// <summary>
    /// The demand requires full trust from every caller of this designer.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name="FullTrust")]
    public class ControlTreeViewDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        #region Class DockActionList
        public class DockActionList : DesignerActionList
        {
            private ControlTreeView relatedControl;
            public DockActionList(IComponent component) : base(component)
            {
                relatedControl = component as ControlTreeView;
            }

            public DockStyle Dock
            {
                get
                {
                    return relatedControl.Dock;
                }
                set
                {
                    // Setting through the property descriptor rather than assigning Dock lets the
                    // designer host see the change for undo and code serialization.
                    PropertyDescriptor prop = TypeDescriptor.GetProperties(relatedControl)["Dock"];
                    prop.SetValue(relatedControl, value);
                }
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection();
                items.Add(new DesignerActionHeaderItem("Dock Styles"));
                // The first argument must match the name of the public Dock property on this
                // action list, which the designer finds by reflection.
                items.Add(new DesignerActionPropertyItem("Dock", "Dock Style"));
                return items;
            }
        }
        #endregion

        #region Class Fields
        Adorner dockAdorner;
        DesignerActionListCollection actionLists;
        IComponentChangeService changeService;
        ISelectionService selectionService;
        BehaviorService behaviorSvc;
        #endregion

        #region Construction
        public ControlTreeViewDesigner()
        {
        }
        #endregion

        #region Instance Methods
        /// <summary>
        /// We need to remove the dock adorners when we are disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both are checked because the behavior service may be unavailable and the adorner
                // may never have been created.
                if (behaviorSvc != null && dockAdorner != null)
                {
                    // remove the dock adorners from the behavior service
                    behaviorSvc.Adorners.Remove(dockAdorner);
                }
            }
            base.Dispose (disposing);
        }

        /// <summary>
        /// We will initialize our services here.
        /// </summary>
        /// <param name="component"></param>
        public override void Initialize(IComponent component)
        {
            // The base call attaches the component first, since GetService answers through that
            // component's site.
            base.Initialize(component);
            InitializeServices();
        }

        private void InitializeServices()
        {
            // GetService returns null for a service the host does not offer, and the as casts keep
            // each field null in that case.
            this.changeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            this.selectionService = this.GetService(typeof(ISelectionService)) as ISelectionService;
            this.behaviorSvc = this.GetService(typeof(BehaviorService)) as BehaviorService;
        }
        #endregion

        #region Instance Properties
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built on first request and cached, so the same collection is returned on every
                // later call.
                if (this.actionLists == null)
                {
                    this.actionLists = new DesignerActionListCollection();
                    this.actionLists.Add(new DockActionList(this.Component));
                }
                return this.actionLists;
            }
        }
        #endregion
    }
}

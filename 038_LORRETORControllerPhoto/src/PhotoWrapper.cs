using LORRETOR.Controller.Browser;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Photo
{
    /// <summary>
    /// A PhotoWrapper wraps another IFolder within a container that does not affect the behavior of the
    /// wrapped folder. Th evar name scheme of a 'PhotoWrapper' differs from the variable name scheme of the
    /// actual container, which is a little confusing. Within a PhotoWrapper, the wrapped IFolder is not called
    /// a 'wrapped folder' but rather a 'PhotoWrapper'. Hence, the local variable which holds a reference to
    /// 'the wrapped folder' is named photoWrapper and the local variabel to the container is called folder !!
    /// </summary>
    internal class PhotoWrapper : DbItem, IFolder
    {        
        #region Constructor
        /// <summary>
        /// The wrapper passes null as the third base argument, and the wrapped folder must not be
        /// null, since every member forwards to it.
        /// </summary>
        public PhotoWrapper( IFolder parent, string name, IFolder wrapFolder )
            : base(parent, name, null)
        {
            wrappedFolder = wrapFolder;
        }
        #endregion

        #region IFolder overrides

        public IItemList Subitems
        {
            get { return wrappedFolder.Subitems; }
        }

        #endregion
     
        #region IFolder overrides

        public virtual void Refresh()
        {
            wrappedFolder.Refresh();
        }

        public IFilterItem Filter
        {
            get { return wrappedFolder.Filter; }
            set { wrappedFolder.Filter = value; }
        }

        public IItem LastVisitedItem
        {
            get { return wrappedFolder.LastVisitedItem; }
            set { wrappedFolder.LastVisitedItem = value; }
        }

        /// <summary>
        /// Always false, whatever the wrapped folder reports, so the wrapper is browsed into rather
        /// than played.
        /// </summary>
        public bool IsPlayable
        {
            get { return false; }
        }
        
        public virtual bool IsValid()
        {
            return wrappedFolder.IsValid();
        }

        #endregion

        #region Member variables

        private IFolder wrappedFolder;
        #endregion

    }
}

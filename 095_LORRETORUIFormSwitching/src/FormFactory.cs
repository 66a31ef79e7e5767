using System;
using System.Text;
using LORRETOR.UI.Forms;

namespace LORRETOR.UI.FormSwitching
{
    /// <summary>
    /// This class create a BaseForm instance from it's class name.
    /// </summary>	
    public class FormFactory
    {		
        /// <summary>
        /// Create a BaseForm instance from it's class name.
        /// </summary>
        /// <param name="aFormType">Form class name.</param>
        /// <returns>Return the created instance or null if an error has occured.</returns>
        public static BaseForm CreateForm(string aFormType)
        {
            if (aFormType == null)
            {
                return null;
            }
            //
            // Get the class name and namespace
            //
            int index = aFormType.LastIndexOf('.');
            if (index == -1)
            {
                return null;
            }
            // A name without a dot yields null above, so every form type must be
            // namespace-qualified.
            string namespaceName = aFormType.Substring(0, index);
            //
            // Create a qualified name for the type
            //
            StringBuilder builder = new StringBuilder();
            // The assembly name is taken to equal the namespace: "A.B.MyForm" becomes
            // "A.B.MyForm,A.B", so a form living in an assembly named otherwise is not found and
            // null is returned.
            builder.Append(aFormType);
            builder.Append(',');
            builder.Append(namespaceName);
            string qualifiedTypeName = builder.ToString();            
            //
            // Create the form
            //           
            Type type = Type.GetType(qualifiedTypeName);
            if (type == null)
            {
                return null;
            }
            // The cast throws if the type exists but does not derive from BaseForm; only a missing
            // name or type yields null.
            return (BaseForm) System.Activator.CreateInstance(type, false);
        }
    }
}

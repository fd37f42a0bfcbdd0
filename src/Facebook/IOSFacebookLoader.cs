/*
 * Gives the loader base its iOS Facebook implementation, getting or adding the IOSFacebook
 * component.
 */
using UnityEngine;

namespace Facebook
{
    public class IOSFacebookLoader : FB.CompiledFacebookLoader
    {
        protected override IFacebook fb
        {
            get
            {
                    return FBComponentFactory.GetComponent<IOSFacebook>(IfNotExist.AddNew);
            }
        }
    }
}

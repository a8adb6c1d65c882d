/*
 * Game service app list reply: the apps, and an ERROR text.
 */
using System.Collections.Generic;

namespace AEMobile.Android.GameFramework.XNA.GameServiceModels
{
    public class AEAppList
    {
        public List<AEApp> apps { get; set; }

        public string ERROR { get; set; }
    }
}

using System;
using System.Configuration;

namespace ChangeHope
{
    public class ChangeHope_CMS
    {
        //前台网址
        public string Hope_Sitwww
        {
            get { return ConfigurationManager.AppSettings["Hope_Sitwww"]; }
        }
    }
}

using System.Web;
using System.Web.Caching;

namespace telrevex.Assembly
{
    public class AssemblyInfo
    {
        public string AssemblyTitle
        {
            get
            {
                return "telrevex 博客系统";
            }
        }
        public string AssemblyDescription
        {
            get
            {
                return "telrevex 博客系统";
            }
        }
        public string AssemblyCompany
        {
            get
            {
                return "Miriza";
            }
        }
        public string AssemblyProduct
        {
            get
            {
                return "telrevex 博客系统";
            }
        }
        public string AssemblyCopyright
        {
            get
            {
                return "Copyright 2005-2008,Miriza";
            }
        }
        public string AssemblyVersion
        {
            get
            {
                return "2.0.930";
            }
        }
    }
}

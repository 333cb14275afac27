/*
 * Describes a style resource with a tag, a name, a random flag and a list of palettes of the same
 * type, and hashes by the tag alone. The constructor starts with empty texts and an empty list,
 * and Copy shares the source's palette list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;
using System.Windows.Controls;
using System.Windows;



namespace Zalvovex.Renrerix.Utils.WCF
{
    [DataContract]
    public class RecursoEstiloBCtl : BusinessObject
    {
        private string tag;
        private string name;
        private bool isRandom;

        private List<RecursoEstiloBCtl> paletas;

        [DataMember]
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public bool IsRandom
        {
            get { return isRandom; }
            set { isRandom = value; }
        }

        [DataMember]
        public List<RecursoEstiloBCtl> Paletas
        {
            get { return paletas; }
            set { paletas = value; }
        }

        public RecursoEstiloBCtl():
            base()          
        {
            // Goes through the property setters, which here only store values.
            Tag = string.Empty;
            Name = string.Empty;
            IsRandom = false;
            Paletas = new List<RecursoEstiloBCtl>();
        }

        public override void Copy(BusinessObject objBO)
        {
            RecursoEstiloBCtl r = (RecursoEstiloBCtl)objBO;
            Tag = r.Tag;
            Name = r.Name;
            IsRandom = r.IsRandom;
            // Same List instance as the source, so a palette added to one shows in both.
            Paletas = r.Paletas;
        }

        public override int GetHashCode()
        {
            return Tag.GetHashCode();
        }
    }
}

/*
 * Describes a resource identified by an ID, with a description, a debug flag and nested lists of
 * palettes and dictionaries of the same type. Its hash, and so its identity in a
 * BusinessContainer, comes from the ID alone.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;
using System.Windows.Controls;
using System.Windows;


namespace Zalvovex.Renrerix.Utils.WCF
{
    [DataContract]
    public class RecursoBCtl : BusinessObject
    {
        private string id;
        private string descripcion;
        private bool inDebugMode;

        private List<RecursoBCtl> paletas;
        private List<RecursoBCtl> diccionarios;

        [DataMember]
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        [DataMember]
        public bool InDebugMode
        {
            get { return inDebugMode; }
            set { inDebugMode = value; }
        }

        [DataMember]
        public string Descripcion
        {
            get { return descripcion; }
            set { descripcion = value; }
        }

        [DataMember]
        public List<RecursoBCtl> Paletas
        {
            get { return paletas; }
            set { paletas = value; }
        }

        [DataMember]
        public List<RecursoBCtl> Diccionarios 
        {
            get { return diccionarios; }
            set { diccionarios = value; }
        }

        /// <summary>
        /// The only constructor needs an ID; the description starts equal to it and debug mode
        /// starts on. With no parameterless constructor, Activator.CreateInstance, as used by
        /// BusinessContainer.IsNewEdited, cannot create one.
        /// </summary>
        public RecursoBCtl(string id)
            : base()
        {
            this.id = id;
            descripcion = id;
            inDebugMode = true;
            paletas = new List<RecursoBCtl>();
            diccionarios = new List<RecursoBCtl>();
        }

        public override void Copy(BusinessObject objBO)
        {
            RecursoBCtl r = (RecursoBCtl)objBO;
            this.descripcion = r.descripcion;
            this.id = r.id;
            // The lists are assigned, not rebuilt, so both objects share the same list instances
            // afterwards.
            paletas = r.paletas;
            diccionarios = r.diccionarios;
            inDebugMode = r.inDebugMode;
        }

        public override int GetHashCode()
        {
            // A null ID makes this throw NullReferenceException.
            return id.GetHashCode();
        }
    }
}

// Stand-in: the BrickControl server. A new version of an object kept by versions (CrearVersion of a CRM opportunity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;

namespace BrickControlServer
{
    public partial class Server
    {
        /// <summary>
        /// CrearVersion(objeto): guarda como nueva versión una copia del objeto enviado (el que muestra la pantalla), con el
        /// siguiente número de versión (el campo de su clave terminado en "Version") de los guardados con el resto de su
        /// clave; los objetos que lleva dentro y son de él (tienen esa misma clave) pasan a la nueva versión, copiados.
        /// Responde la versión guardada.
        /// </summary>
        private BusinessObject newVersion(Dictionary<Type, List<BusinessObject>> store, BusinessObject sent)
        {
            PropertyInfo[] keys = keyProperties(sent.GetType());
            PropertyInfo version = keys.FirstOrDefault(k => k.Name.EndsWith("Version", StringComparison.Ordinal) && isNumber(k.PropertyType));
            if (version == null)
                throw new FaultException(sent.GetType().Name + " is not kept by versions");
            PropertyInfo[] others = keys.Where(k => k != version).ToArray();
            long next = stored(store, sent.GetType()).Where(o => others.All(k => sameValue(valueOf(k, o), valueOf(k, sent))))
                .Select(o => Convert.ToInt64(valueOf(version, o))).Concat(new[] { Convert.ToInt64(valueOf(version, sent)) }).Max() + 1;
            BusinessObject copy = versionCopy(sent, others.Select(k => k.Name).ToArray(), version.Name, next);
            return confirm(store, new List<BusinessObject> { copy }, false).First();
        }

        // a new copy of the object in that version, and of the objects it holds that belong to it (hold its same key)
        private static BusinessObject versionCopy(BusinessObject bo, string[] keyNames, string versionName, long version)
        {
            BusinessObject copy = bo.GetClone();
            copy.GetType().GetProperty(versionName).SetValue(copy, Convert.ChangeType(version, copy.GetType().GetProperty(versionName).PropertyType));
            copy.PersistenceState = PersistenceStateEnum.New;
            foreach (PropertyInfo p in dataMembers(copy.GetType()).Where(m => m.CanWrite && typeof(IList).IsAssignableFrom(m.PropertyType) && m.PropertyType.GetConstructor(Type.EmptyTypes) != null))
            {
                IList children = (IList)valueOf(p, copy);
                if (children == null)
                    continue;
                IList copies = (IList)Activator.CreateInstance(p.PropertyType);
                foreach (object child in children)
                {
                    BusinessObject own = child as BusinessObject;
                    bool belongs = own != null && own.GetType().GetProperty(versionName) != null
                        && keyNames.All(k => own.GetType().GetProperty(k) != null && sameValue(own.GetType().GetProperty(k).GetValue(own), bo.GetType().GetProperty(k).GetValue(bo)));
                    copies.Add(belongs ? versionCopy(own, keyNames, versionName, version) : child);
                }
                p.SetValue(copy, copies);
            }
            return copy;
        }
    }
}

/*
 * Carries invalid business objects in a WCF fault, along with an error record for each one keyed
 * by the object's CurrentHashCode. Each constructor fills both the container and the dictionary.
 * Each record reads the object's CurrentHashCode, IsDuplicated and its two error collections at
 * the moment of construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.Renrerix.Utils.WCF
{
    [DataContract]
    public class InvalidBusinessObjectFault
    {
        /// <summary>
        /// Internal yet serialized, since DataMember also covers non-public members; outside code
        /// reads it through InvalidObjects.
        /// </summary>
        [DataMember]
        internal BusinessContainer<BusinessObject> invalidObjectsList;
        
        [DataMember]
        public Dictionary<int, BusinessObjError> BusinessObjErrors { get; set; }
       

        public InvalidBusinessObjectFault()
        {
            invalidObjectsList = new BusinessContainer<BusinessObject>();
            BusinessObjErrors = new Dictionary<int,BusinessObjError>();
        }

        public InvalidBusinessObjectFault(BusinessObject invalidObject)
        {
            invalidObjectsList = new BusinessContainer<BusinessObject>();
            invalidObjectsList.Add(invalidObject);
            BusinessObjErrors = new Dictionary<int,BusinessObjError>();
            BusinessObjErrors.Add(invalidObject.CurrentHashCode, 
                new BusinessObjError() {HashCode = invalidObject.CurrentHashCode, IsDuplicated = invalidObject.IsDuplicated, ExternalErrors = invalidObject.ExternalErrors, InternalErrors = invalidObject.InternalErrors});
            
        }

        public InvalidBusinessObjectFault(BusinessContainer<BusinessObject> invalidObjects)
        {
            // Keeps the caller's container itself rather than a new one. Two objects with equal
            // CurrentHashCode make Dictionary.Add throw ArgumentException.
            invalidObjectsList = invalidObjects;
            BusinessObjErrors = new Dictionary<int,BusinessObjError>();
            foreach (BusinessObject o in invalidObjects)
            {
                BusinessObjErrors.Add(o.CurrentHashCode, 
                    new BusinessObjError() {HashCode = o.CurrentHashCode, IsDuplicated = o.IsDuplicated, ExternalErrors = o.ExternalErrors, InternalErrors = o.InternalErrors});
            }
        }

        public BusinessContainer<BusinessObject> InvalidObjects
        {
            get
            {
                return invalidObjectsList;
            }
        }
    }
}

/*
 * Copies the values of same-named public properties from any source object into a new instance of
 * a destination type, using reflection. The list overload maps each element through the
 * single-object version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Base
    {
        public T Map<T>(object myobj)
        {

            // A null source returns null for reference or nullable `T`, so callers get null back
            // rather than an empty object.
            if (myobj == null)
            {
                return (T)myobj;
            }

            //Finding Properties of Source object
            Type s = myobj.GetType();

            Type destinationType = typeof(T);
            // Needs a public parameterless constructor on `T`; otherwise
            // `Activator.CreateInstance` throws before any property is copied.
            object myDestinationObj = Activator.CreateInstance(destinationType);

            var sourceProperties = s.GetMembers().ToList().Where(source => source.MemberType == System.Reflection.MemberTypes.Property);
            var destinationProperties = destinationType.GetMembers().ToList().Where(source => source.MemberType == System.Reflection.MemberTypes.Property);
            // Properties are matched by name only, so a same-named pair with different types still
            // gets through to the copy loop.
            var intersection = sourceProperties.Where(memberInfo => destinationProperties.Select(c => c.Name).ToList().Contains(memberInfo.Name)).ToList();

            //if any object found with same property then copy to desination object.
            foreach (var prop in intersection.ToList())
            {
                // If a property can't be read or assigned, for example because the types don't
                // match or there is no setter, it keeps its default and the loop moves on to the
                // next one.
                try
                {
                    var propertyInfo = typeof(T).GetProperty(prop.Name);
                    var value = myobj.GetType().GetProperty(prop.Name).GetValue(myobj, null);
                    propertyInfo.SetValue(myDestinationObj, value, null);
                }
                catch (Exception)
                {

                }
            }

            return (T)myDestinationObj;
        }

        /// <summary>
        /// A null list returns null. Null items become null entries through the single-object
        /// overload.
        /// </summary>
        public List<T> Map<T, L>(List<L> myObjList)
        {

            if (myObjList == null)
            {
                return null;
            }

            List<T> myDestinationObj = new List<T>();

            foreach (L item in myObjList)
            {
                myDestinationObj.Add(this.Map<T>(item));
            }

            return myDestinationObj;
        }
    }
}

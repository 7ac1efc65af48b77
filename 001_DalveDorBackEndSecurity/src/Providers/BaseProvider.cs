/*
 * Copies values by reflection between objects of different types. Map<T> creates a T through its
 * public parameterless constructor and fills each public property of T from the same-named
 * property on the source. The list overload applies this to each item in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveDor.BackEnd.Security.Providers
{
    public class BaseProvider
    {
        public T Map<T>(object myobj)
        {
            // A null source throws here, outside the try, so the error reaches the caller.
            Type myType = myobj.GetType();
            Type myTargProp = typeof(T);

            object target = Activator.CreateInstance(myTargProp, false);

           var myPropsNotVirtuals = myType.GetMembers().ToList().Where(source => source.MemberType == System.Reflection.MemberTypes.Property);
           var targetPropsNotVirtuals = myTargProp.GetMembers().ToList().Where(source => source.MemberType == System.Reflection.MemberTypes.Property);

            var targetPropNames = targetPropsNotVirtuals;

            var ListCommonProperties = targetPropsNotVirtuals.Where(memberInfo => (targetPropNames.Select(c => c.Name).ToList()).Contains(memberInfo.Name));

            foreach (var item in ListCommonProperties.ToList())
            {
                    // If the source lacks the property, T's property has no setter, or the types
                    // don't match, the exception is swallowed and that property keeps its default.
                    // For example, a source with only nombreApellido = "X" yields a T whose other
                    // properties are unset.
                    try {
                        var nombre_En_Nueva_Clase = typeof(T).GetProperty(item.Name);

                        var targetProperty = nombre_En_Nueva_Clase;
                        var newValue = myobj.GetType().GetProperty(item.Name).GetValue(myobj, null);
                        targetProperty.SetValue(target, newValue, null);
                }
                catch (Exception)
                {
                }
            }
            return (T)target;

        }
        /// <summary>
        /// Returns a new list the same length and order as the input; an empty input gives an empty
        /// list.
        /// </summary>
        public List<T> Map<T, L>(List<L> myObjList)
        {
            var myTargetClassesList = new List<T>() { };
            foreach (var item in myObjList)
            {
                myTargetClassesList.Add(this.Map<T>(item));
            }
            return myTargetClassesList;
        }
    }
}

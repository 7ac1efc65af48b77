/*
 * Abstract base that gives its subclasses a string _id property. It cannot be instantiated
 * directly.
 */
using System;

namespace DalveDor.Common.Entities.MongoEntities
{
    public abstract class MongoEntity
    {
        public String _id { get; set; }
    }
}

/*
 * Immutable record over an Imm dictionary with three fields: unic_id, entity and mat, each stored
 * as its own type's Imm. Getters rebuild the typed value from its key. Setters and Mk build a
 * dictionary and return a new Cache_entity rather than touching the readonly field. Ensure2 checks
 * the record by handing each entry to its field type's Ensure.
 */
using TALVERIO;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class Cache_entity
    {
        private readonly Imm imm;
        private Cache_entity(Imm imm)
        {
            this.imm = imm;
        }
        public static Cache_entity FromImm(Imm imm)
        {
            return new Cache_entity(imm);
        }
        public Imm ToImm()
        {
            return imm;
        }
        public static void Ensure(Imm imm)
        {
        }
        public static void Ensure2(Imm imm)
        {
            PTDInt.Ensure(imm["unic_id"]);
            entity.Ensure(imm["entity"]);
            Cache_entity_mat.Ensure(imm["mat"]);
        }


        public override string ToString()
        {
            return imm.ToString();
        }

		public PTDInt GetUnic_id()
		{
			return PTDInt.FromImm(imm["unic_id"]);
		}

		public Cache_entity SetUnic_id(PTDInt value)
        {
            // Takes the dictionary from AsDict, replaces one key and wraps the result in a new
            // instance; the other two keys carry over as they were.
            var narr = imm.AsDict();
            narr["unic_id"] = value.ToImm();
            return new Cache_entity(new Imm(narr));
        }

		public entity GetEntity()
		{
			return entity.FromImm(imm["entity"]);
		}

		public Cache_entity SetEntity(entity value)
        {
            var narr = imm.AsDict();
            narr["entity"] = value.ToImm();
            return new Cache_entity(new Imm(narr));
        }

		public Cache_entity_mat GetMat()
		{
			return Cache_entity_mat.FromImm(imm["mat"]);
		}

		public Cache_entity SetMat(Cache_entity_mat value)
        {
            var narr = imm.AsDict();
            narr["mat"] = value.ToImm();
            return new Cache_entity(new Imm(narr));
        }

        /// <summary>
        /// Writes all three keys, so every getter finds its entry on the new record.
        /// </summary>
        public static Cache_entity Mk(PTDInt unic_id, entity entity, Cache_entity_mat mat)
        {
            var narr = new Dictionary<string, Imm>();
    		narr["unic_id"] = unic_id.ToImm();
            narr["entity"] = entity.ToImm();
            narr["mat"] = mat.ToImm();
            return new Cache_entity(new Imm(narr));
        }
    }
}

/*
 * Holds a resource and a list of income object counts; it is empty only when both are null, which
 * setEmpty restores.
 */
using System.Collections.Generic;

namespace game {
    public class WorkerBag {
        public CResource resource;
        public List<CObjectCount> income_object;

        public WorkerBag() {
        }

        public bool isEmpty()
        {
            return resource == null && income_object == null;
        }

        public void setEmpty()
        {
            resource = null;
            income_object = null;
        }
    }
}

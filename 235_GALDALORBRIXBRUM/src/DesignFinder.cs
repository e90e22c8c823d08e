/*
 * Looks up designs across two mappers, the part-library mapper and the Pmod mapper, giving the
 * part library priority when both know a Guid.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{

    public class DesignFinder : IDesignFinder, IFinder
    {
        #region private

        private PmodDesignMapper pmodDesignMapper;

        private PartLibDesignMapper partLibDesignMapper;

        #endregion

        #region public

        public DesignFinder(PmodDesignMapper pmodDesignMapper, PartLibDesignMapper partLibDesignMapper)
        {
            this.pmodDesignMapper = pmodDesignMapper;
            this.partLibDesignMapper = partLibDesignMapper;
        }

        #endregion

        #region IDesignFinder Members

        public Design Find(Guid oid)
        {
            // Only Exists is asked of the part-library mapper, so its design is returned when that
            // mapper already knows it; otherwise the Pmod mapper's Find is used.
            Design design = this.partLibDesignMapper.Exists(oid) as Design;

            return design == null ? this.pmodDesignMapper.Find(oid) as Design : design;
        }

        #endregion

        #region IFinder Members

        IBusinessObject IFinder.Find(Guid oid)
        {
            return this.Find(oid);
        }

        IBusinessObject IFinder.Exists(Guid oid)
        {
            IBusinessObject bo = this.partLibDesignMapper.Exists(oid);
            // Null only when neither mapper reports the Guid.
            return bo == null ? this.pmodDesignMapper.Exists(oid) : bo;
        }

        ItemList<IBusinessObject> IFinder.Find()
        {
            ItemList<IBusinessObject> designs = new ItemList<IBusinessObject>();
            // This list, like the number-and-type lookup below, is taken from the Pmod mapper
            // alone.
            designs.AddRange(this.pmodDesignMapper.Find());
            return designs;
        }

        #endregion

        public Design Find(string number, FunctionType type)
        {
            Design design = this.pmodDesignMapper.Find(number, type);
            return design;
        }
    }
}

/*
 * Keeps a list of objects tagged with an analysis object type and finds or removes them by that
 * type. Add first removes an existing entry of the same type, so objects added through it end up
 * one per type. Lookups, removals and adds each take the class's private lock.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection {
    public class MAnalysisObject {
        private MEnumAnalysisObjectType _analysisObjectType;

        public MAnalysisObject() {
        }

        public MAnalysisObject(MEnumAnalysisObjectType analysisObjectType) {
            _analysisObjectType = analysisObjectType;
        }

        public MEnumAnalysisObjectType AnalysisObjectType {
            get {
                return _analysisObjectType;
            }
            set {
                _analysisObjectType = value;
            }
        }
    }

    public class MAnalysisObjects : MList<MAnalysisObject> {
        public MAnalysisObjects() {
        }

        /// <summary>
        /// Scans in list order and returns the first entry whose type matches. Returns null when
        /// nothing matches or the list is empty.
        /// </summary>
        public MAnalysisObject GetAnalysisObject(MEnumAnalysisObjectType type) {
            lock (_listLock) {

                foreach(MAnalysisObject analObj in this) {
                    if(analObj.AnalysisObjectType == type) {
                        return analObj;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Detaches only the first matching entry. Returning right after Detach stops the
        /// enumeration before the changed list is walked any further.
        /// </summary>
        public void DeleteObjectType(MEnumAnalysisObjectType type) {
            lock (_listLock) {
                foreach(MAnalysisObject analObj in this) {
                    if(analObj.AnalysisObjectType == type) {
                        Detach(analObj);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Replaces rather than appends. Adding a second object of an existing type removes the
        /// older entry, then stores the new one.
        /// </summary>
        public void Add(MAnalysisObject newObject) {
            DeleteObjectType(newObject.AnalysisObjectType);
            lock (_listLock) {
                base.Add(newObject);
            }
        }

        /// <summary>
        /// Declared after its uses, which is legal in C#. It guards only the blocks in this class.
        /// </summary>
        private object _listLock = new object();
    }
}

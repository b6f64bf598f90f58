// Stand-in for the host's library SylaNex.Base.WorkParameters: the lab's work types.
using System.Collections.Generic;
using System.Linq;

namespace SylaNex.Base.WorkParameters.Model {
    public class WorkType {
        public string Name { get; set; }
    }
}

namespace SylaNex.Base.WorkParameters.DAO {
    using SylaNex.Base.WorkParameters.Model;

    /// <summary>
    /// Gives access to the lab's work types that the host hands in.
    /// </summary>
    public class DAOFactory {
        public DAOFactory(IEnumerable<WorkType> workTypes) {
            WorkTypeDAO = new WorkTypeDAO(workTypes.ToList());
        }

        public WorkTypeDAO WorkTypeDAO { get; private set; }
    }

    public class WorkTypeDAO {
        private readonly List<WorkType> _workTypes;

        public WorkTypeDAO(List<WorkType> workTypes) {
            _workTypes = workTypes;
        }

        /// <summary>
        /// The lab's work type of that name, or null when the lab has none.
        /// </summary>
        public WorkType GetItem(string name) {
            return _workTypes.FirstOrDefault(wt => wt.Name == name);
        }
    }
}

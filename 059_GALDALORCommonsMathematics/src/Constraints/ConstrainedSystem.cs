/*
 * Holds parts and constraints that share one configuration array. The constructor copies the parts
 * into an array but keeps the constraint and constraint-variable arrays as given. It rejects an
 * empty constraint set and any count mismatch between constraints and their variables. Update
 * first stores the configuration, then passes it to every part and after that to every constraint.
 * The constraints' own values take no part in FunctionValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Mathematics.Constraints
{
    public class ConstrainedSystem : IConstrainedSystem
    {
        private readonly int numberOfConstraints;

        public ConstrainedSystem(IEnumerable<IConstrainedSystemPart> parts, IConstraint[] constraints, int[] constraintVariables)
        {
            Parts = parts.ToArray();
            Constraints = constraints;
            numberOfConstraints = Constraints.Length;

            if (numberOfConstraints == 0) throw new ArgumentException("The number of constraints must be non-zero");
            // The count of constraints must stay below six per part. With two parts, eleven
            // constraints pass and twelve throw. With no parts, any constraint throws here.
            if (numberOfConstraints >= Parts.Length * 6) throw new ArgumentException("The system is overconstrained");

            ConstraintVariables = constraintVariables;
            if (constraintVariables.Length != numberOfConstraints) throw new ArgumentException("Number of constraint variables must be equal to the number of constraints");
        }

        public IConstrainedSystemPart[] Parts { get; private set; }
        public IConstraint[] Constraints { get; private set; }
        public int[] ConstraintVariables { get; private set; }
        public double[] Configuration { get; private set; }

        /// <summary>
        /// The sum of the function values of the parts.
        /// </summary>
        public double FunctionValue
        {
            get { return Parts.Sum(p => p.FunctionValue); }
        }

        public void Update(double[] configuration)
        {
            Configuration = configuration;
            foreach (var part in Parts)
            {
                part.Update(configuration);
            }
            foreach (var constraint in Constraints)
            {
                constraint.Update(configuration);
            }
        }
    }
}

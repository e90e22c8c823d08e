/*
 * Function is a parsed call: its name and the ordered list of Argument values found between its
 * parentheses. Argument wraps one value as plain text.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Ses {
    public class Function {
        public string Name { get; private set; }
        public List<Argument> Args { get; private set; }

        public Function(string name, List<Argument> args) {
            this.Name = name;
            this.Args = args;
        }
    }

    public class Argument {
        public string Value { get; private set; }

        public Argument(string value) {
            this.Value = value;
        }
    }

}

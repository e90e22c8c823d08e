using System.Runtime.CompilerServices;

// The rule design part (047) works on the rule engine's internal members.
[assembly: InternalsVisibleTo("047_GALDALORBRIXRulesDesign")]

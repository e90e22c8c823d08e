/*
 * States an import result can take; NotSet, being first, is the enum's default value.
 */
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Converters;

public enum ImportResultState {NotSet, Ok, NotOk, Requirement, Root, NoRoot}

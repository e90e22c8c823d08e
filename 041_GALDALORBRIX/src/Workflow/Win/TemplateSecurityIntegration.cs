/*
 * Copies a template's execute-access service ID into a tool context under ExecuteServiceID, and
 * removes that key when the template has none, so an earlier value doesn't linger.
 */
using System;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow.Win
{
	public class TemplateSecurityIntegration
	{
		public static void UpdateToolContext (ContextPropertyCollection toolContext, DSWorkflow.CActivity template)
		{
			string key = "ExecuteServiceID";

			if (template.mExecuteAccessServiceId != string.Empty)
				toolContext.Add(key, new ContextProperty(key, template.mExecuteAccessServiceId, PropertyType.String));
			else
				toolContext.Remove(key);
		}

	}
}

/*
 * Declares LastModifiedEventHandler, a callback type that takes no arguments, returns nothing, and
 * is visible only inside this assembly.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using System.Data.Entity.Migrations;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
  #region LastModified
  internal delegate void LastModifiedEventHandler();
  #endregion
}

using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("015_OBBEBEXApplicationVersionManager.Tests")]

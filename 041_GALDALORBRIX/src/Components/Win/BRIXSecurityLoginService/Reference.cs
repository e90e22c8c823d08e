namespace GALDALOR.BRIX.Components.Win.BRIXSecurityLoginService {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void LogInCompletedEventHandler(object sender, LogInCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void SecurityTokenCompletedEventHandler(object sender, SecurityTokenCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void ValidateSecurityTokenCompletedEventHandler(object sender, ValidateSecurityTokenCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetSecurityTokenFromOldCompletedEventHandler(object sender, GetSecurityTokenFromOldCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void ImpersonateTokenCompletedEventHandler(object sender, ImpersonateTokenCompletedEventArgs e);
}

#pragma warning restore 1591

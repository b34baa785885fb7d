namespace BrameVel.WinFormGui.AppServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SetupOperation", Namespace="http://appservice.example/")]
    public enum SetupOperation {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Install,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Uninstall,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Update,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Repair,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Modify,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Edition", Namespace="http://appservice.example/")]
    public enum Edition {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Community,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Professional,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProTrial,
        
        // Names the Eto GUI reads (not on the wire): an edition above Professional, and the community edition.
        Enterprise,
        Free = Community,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubscriptionCheck", Namespace="http://appservice.example/")]
    public enum SubscriptionCheck {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OK,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NullRequestReceived,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoSubscriptionsFound,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EmptyRequestReceived,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NullSubscriptionReceived,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventCategory", Namespace="http://appservice.example/")]
    public enum EventCategory {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AppLifeCycle,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserAction,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventAction", Namespace="http://appservice.example/")]
    public enum EventAction {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationStart,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationEnd,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ButtonClick,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="HitType", Namespace="http://appservice.example/")]
    public enum HitType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PageView,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ScreenView,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Event,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Exception,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProTrialSubscriptionResult", Namespace="http://appservice.example/")]
    public enum ProTrialSubscriptionResult {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OK,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NullRequestReceived,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserAlreadyHasProPaid,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserAlreadyHadProPaid,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserAlreadyHadProBeta,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserAlreadyHasProTrial,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProTrialExpired,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProTrialNotValid,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServerError,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://appservice.example/", ConfigurationName="AppServiceReference.AppServiceSoap")]
    public interface AppServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/TrackProTrialActivationCodeUse", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.TrackProTrialActivationCodeUseResponse TrackProTrialActivationCodeUse(BrameVel.WinFormGui.AppServiceReference.TrackProTrialActivationCodeUseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/GetLatestUpdate", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.GetLatestUpdateResponse GetLatestUpdate(BrameVel.WinFormGui.AppServiceReference.GetLatestUpdateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/SubmitCrashInfo", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.SubmitCrashInfoResponse SubmitCrashInfo(BrameVel.WinFormGui.AppServiceReference.SubmitCrashInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/SendMessage", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.SendMessageResponse SendMessage(BrameVel.WinFormGui.AppServiceReference.SendMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/SetMaintenanceState", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.SetMaintenanceStateResponse SetMaintenanceState(BrameVel.WinFormGui.AppServiceReference.SetMaintenanceStateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/SendSetupTelemetry", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.SendSetupTelemetryResponse SendSetupTelemetry(BrameVel.WinFormGui.AppServiceReference.SendSetupTelemetryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/GetActivationCode", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.GetActivationCodeResponse GetActivationCode(BrameVel.WinFormGui.AppServiceReference.GetActivationCodeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/GetProTrialSubscription", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.GetProTrialSubscriptionResponse GetProTrialSubscription(BrameVel.WinFormGui.AppServiceReference.GetProTrialSubscriptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/CheckSubscription", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.CheckSubscriptionResponse CheckSubscription(BrameVel.WinFormGui.AppServiceReference.CheckSubscriptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/GetSubscription", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.GetSubscriptionResponse GetSubscription(BrameVel.WinFormGui.AppServiceReference.GetSubscriptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://appservice.example/SendAppTelemetry", ReplyAction="*")]
        BrameVel.WinFormGui.AppServiceReference.SendAppTelemetryResponse SendAppTelemetry(BrameVel.WinFormGui.AppServiceReference.SendAppTelemetryRequest request);
    }
}

namespace TelriZa.Models
{
    /// <summary>
    /// Where a lease stands in the resident's lease history.
    /// </summary>
    public enum LeaseState { New, Incomplete, Active, Paused, Past, NotSetup }

    /// <summary>
    /// Where a lease stands on the dashboard; the value is the lease's priority there.
    /// </summary>
    public enum LeaseStatus { Failed = 1, Pending = 2, Current = 3, Paused = 4, Past = 5 }

    /// <summary>
    /// How a payment is made; the values are the server's paymentMethodType codes.
    /// </summary>
    public enum PaymentMethodType { BankAccount, Card, CheckFreePay }

    /// <summary>
    /// The state of a payment; the values are the server's paymentStatus codes.
    /// </summary>
    public enum PaymentStatus { DRAFT, PAID, FAILED, LATE_PAYMENT }

    public enum NotificationStatus { Welcome, Due, Submitted, Paused, FirstTimeLate, Late, PendingConfirmation, Failed }

    public enum ContractType { }
}

namespace TALRETRA.ECommerce.Types.Models.Transactions;

/// <summary>
/// Represents transaction payment status
/// </summary>
public enum PaymentStatus
{
    /// <summary>
    /// Unknown means we do not believe the Payment Gateway has recognised this intent
    /// </summary>
    Unknown,
    
    /// <summary>
    /// Created means we have just built the intent according to our integration with
    /// the Payment Gateway.
    ///
    /// With Stripe, users only see card entry options on the Payment page once "intent"
    /// has moved to processing.
    /// </summary>
    Created,
    
    /// <summary>
    /// Processing means our integration with the Payment Gateway has said it's ready
    /// for us (or in Stripe's case the end user) to do something.  With Stripe, this will
    /// mean the card entry options are displayed to the user.
    /// </summary>
    Processing,
    
    /// <summary>
    /// Succeeded means payment was taken and we're all set! ;) Woohoo!
    /// </summary>
    Succeeded,
    
    /// <summary>
    /// Failed means we failed to take payment!   :(
    /// </summary>
    Failed,
    
    /// <summary>
    /// RequiresAction is part FT magic.  Intent by our payment gateway
    /// means we can't take more money until something behind the scenes
    /// happens.  Usually we are meant to ask the customer to go back to their
    /// payment provider and provide some additional authentication for a payment
    /// we are trying to take in order to protect them from fraud or something.
    ///
    /// E.g. in EU, to use the maximum authentication method with banks, additional
    /// authentication may mean you send them an SMS with a pin code and then they
    /// need to come back and enter it before allowing you to approve that payment.
    /// All an additional hurdle, just in case someone else is trying to take their money ;)
    ///
    /// If your transaction enters this state and you only got as far as the "Created" status,
    /// then you just need to present the Intent Pop-Up to the customer as normal and the
    /// Payment Provider will deal with this magic for us.
    ///
    /// if your transaction goes straight into this state, you probably need to take the 
    /// Intent's ClientSecret and pass it to the Payment Provider frontend magic bits to 
    /// manages the pop-up.
    /// </summary>
    RequiresAction,
    
    /// <summary>
    /// Cancelled is usually because a transaction has lived for 24 hours or more.
    /// </summary>
    Cancelled,
    
    /// <summary>
    /// Awaiting Payment Method is ... umm.. when we've created a payment method but forgot to create a transaction!
    /// </summary>
    AwaitingPaymentMethod
}

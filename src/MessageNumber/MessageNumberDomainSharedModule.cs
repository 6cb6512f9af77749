/*
 * Empty ABP module; it registers no services of its own.
 */
namespace Zalvotia.Ics.MessageNumber;

public class MessageNumberDomainSharedModule : AbpModule;

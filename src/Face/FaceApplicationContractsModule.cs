/*
 * Empty ABP module; it registers no services of its own.
 */
namespace Zalvotia.Ics.Face;

public class FaceApplicationContractsModule : AbpModule;

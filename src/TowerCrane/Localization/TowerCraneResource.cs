/*
 * Empty class with no members, usable only as a type.
 */
namespace Zalvotia.Ics.TowerCrane.Localization;

public class TowerCraneResource;

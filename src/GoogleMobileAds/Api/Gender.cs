/*
 * Enumerates gender values, with Unknown first as the default zero value.
 */
namespace GoogleMobileAds.Api {
  // Represents gender.
  public enum Gender {
    Unknown,
    Male,
    Female
  }
}

/*
 * Lets a component take part in named profiles: it reports whether a change is allowed and can
 * prepare, apply, reset, create or delete profiles.
 */
namespace BraviVia.PMC.Base.Profiling
{
	public interface IProfiledComponent
	{
		bool CanChangeProfile();
		void PrepareProfile(string profilename);
		void ApplyProfile();
		void ResetProfile();
		void DeleteProfile(string profilename);
		void CreateProfile(string profilename);
	}
}

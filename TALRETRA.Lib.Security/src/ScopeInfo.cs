using System;

namespace TALRETRA.Lib.Security
{
	public class ScopeInfo
	{
		private readonly Func<string> _descriptionResource;
		private readonly Func<string> _displayNameResource;

		/// <summary>
		/// By default a scope requires consent, forbids third-party use and admits no caller kind.
		/// </summary>
		public ScopeInfo(string type, Func<string> displayName, Func<string> description, bool requireUserPermission = true, bool allowThirdPartyUse = false, TokenType.Flags supportedTokenTypes = TokenType.Flags.None)
		{
			Type = type;
			_displayNameResource = displayName;
			_descriptionResource = description;
			RequireUserPermission = requireUserPermission;
			AllowThirdPartyUse = allowThirdPartyUse;
			SupportedTokenTypes = supportedTokenTypes;
		}

		public string Type { get; set; }
		/// <summary>
		/// Evaluated on every read; nothing is cached.
		/// </summary>
		public string DisplayName => _displayNameResource();
		public string Description => _descriptionResource();
		/// <summary>
		/// Informs the user when a scope is requested and if the user must accept it to continue
		/// </summary>
		/// <remarks>
		/// This should not be set to false since it would allow a user to gain access without consent
		/// use the AllowThirdPartyUse for such cases
		/// </remarks>
		public bool RequireUserPermission { get; set; }
		/// <summary>
		/// Marks scopes that third-party clients may request. See the remarks on
		/// RequireUserPermission.
		/// </summary>
		public bool AllowThirdPartyUse { get; set; }
		
		/// <summary>
		/// A scope admits a caller kind when its bit is set here. None admits no caller kind.
		/// </summary>
		public TokenType.Flags SupportedTokenTypes { get; set; }
		
	}
}

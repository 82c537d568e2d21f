using BestHTTP;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Tls;
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Certificate verifier for BestHTTP. It accepts a TLS connection only when the URL is one of the
/// known endpoints and the leaf certificate matches the expected subject, issuer and serial, and
/// chains to a trusted root.
/// </summary>
internal class CustomVerifier : ICertificateVerifyer
{
	/// <summary>
	/// Subjects are matched with EndsWith, so a leading "*." entry matches the literal wildcard
	/// text in the certificate subject.
	/// </summary>
	ObscuredString[] validEnpoints = new ObscuredString[] {"rewards-api.example", "*.payouts-host.example"};
	ObscuredString[] validIssuers = new ObscuredString[] {"C=US,ST=Arizona,L=Scottsdale,O=GoDaddy.com\\, Inc.,OU=http://certs.godaddy.com/repository/,CN=Go Daddy Secure Certificate Authority - G2"};
	ObscuredString[] validSerials = new ObscuredString[] {"15845195627667947633", "12628663384324562907"};
	/// <summary>
	/// Static code for the last rejection reason: 0 means the check started, 1 is subject, 2 is
	/// issuer (or a chain that is not trusted), 3 is serial and 4 is a self-issued certificate. It
	/// is shared by all instances and threads.
	/// </summary>
	public static int subErrorId = -1;

	/// <summary>
	/// Only certs[0], the server's own certificate, is pinned; the others only help build its chain.
	/// The checks run in order and return at the first failure, so subErrorId names the first rule broken.
	/// </summary>
	public ObscuredBool ValidateCerts(X509CertificateStructure[] certs)
	{
		// #1 LOOK IF THE ENDPOINT IS ONE THAT WE EXPECT
		ObscuredBool endpointMatches = false;

		for(ObscuredInt i=0;i<validEnpoints.Length;i++)
		{
			// The comparison is ordinal and case-sensitive on the full subject DN text, so the
			// host must be the last component of that string.
			if(certs[0].Subject.ToString().EndsWith(validEnpoints[i]))
			{
				endpointMatches = true;
				break;
			}
		}
		
		if(!endpointMatches)
		{
			subErrorId = 1;
			return false;
		}

		// #2 LOOK IF THE ISSUER IS ONE THAT WE EXPECT
		ObscuredBool issuerMatches = false;
		for(ObscuredInt i=0;i<validIssuers.Length;i++)
		{
			// The issuer DN must equal the stored string exactly, including the escaped comma; any
			// change in how the DN is formatted rejects the certificate.
			if(certs[0].Issuer.ToString() == validIssuers[i])
			{
				issuerMatches = true;
				break;
			}
		}

		// The issuer text alone can be copied, so the leaf must also chain to a trusted root.
		if(!issuerMatches || !IsChainTrusted(certs))
		{
			subErrorId = 2;
			return false;
		}

		// #3 LOOK IF THE SERIAL NUMBER IS ONE THAT WE EXPECT
		ObscuredBool serialNumberMatches = false;
		for(ObscuredInt i=0;i<validSerials.Length;i++)
		{
			// The serial is compared in its decimal string form, so the stored values must be
			// decimal, not hex.
			if(certs[0].SerialNumber.ToString() == validSerials[i])
			{
				serialNumberMatches = true;
				break;
			}
		}
		
		if(!serialNumberMatches)
		{
			subErrorId = 3;
			return false;
		}

		// #4 LOOK IF THE THE ISSUER AND SUBJECT ARE NOT THE SAME
		if( object.ReferenceEquals(certs[0].Issuer, certs[0].Subject) || certs[0].Issuer.ToString() == certs[0].Subject.ToString())
		{
			subErrorId = 4;
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Builds the chain of certs[0], with the other certificates the server sent as intermediates,
	/// against the system's trusted roots, so that every signature on it is checked.
	/// </summary>
	static bool IsChainTrusted(X509CertificateStructure[] certs)
	{
		using (X509Chain chain = new X509Chain())
		{
			chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
			for (int i = 1; i < certs.Length; i++)
				chain.ChainPolicy.ExtraStore.Add(X509CertificateLoader.LoadCertificate(certs[i].GetEncoded()));
			return chain.Build(X509CertificateLoader.LoadCertificate(certs[0].GetEncoded()));
		}
	}

	/// <summary>
	/// Called by BestHTTP during the TLS handshake. Returning false aborts the request, and every
	/// false result is also reported as proxy detection.
	/// </summary>
	public bool IsValid(Uri serverUri, X509CertificateStructure[] certs)
	{
		// Reset here so a code left over from an earlier call cannot leak into this report.
		subErrorId = 0;
		// #1 VERIFY IF THE HTTPS ENDPOINT IS ONE THAT WE EXPECT
		ObscuredBool endpointMatches = false;
		// Prefix match against the manager URLs; a request to any other URL is refused before the
		// certificate is looked at.
		if (serverUri.ToString().StartsWith(FaucetMgr.PaymentURL) ||
			serverUri.ToString().StartsWith(FaucetMgr.CheckUserURL) ||
			serverUri.ToString().StartsWith(RankingsMgr.RankingsURL) ||
			serverUri.ToString().StartsWith(RandomValuesMgr.RandomValuesURL)
			)
		{
			endpointMatches = true;
		}
		else
		{
			endpointMatches = false;
			// Report code 10 means an unexpected endpoint.
			MyProfile.Instance.ProxyDetectedThreadSafe(10);
			return false;
		}

		// #2 VERIFY IF THE CERT MATCHES OUR ONE
		ObscuredBool certMatches = false;
		if(ValidateCerts(certs))
			certMatches = true;
		else
		{
			certMatches = false;
			// Report codes 21 to 24 come from 20 plus the ValidateCerts failure; for example, a
			// serial mismatch gives 23.
			MyProfile.Instance.ProxyDetectedThreadSafe(20+subErrorId);
			return false;
		}

		// FINAL VERIFICATION
		if(endpointMatches && certMatches)
		{
			return true;
		}
		else
		{
			// Code 30 is reachable only if both flags were set and the combined test still fails.
			MyProfile.Instance.ProxyDetectedThreadSafe(30);
			return false;
		}
	}
}

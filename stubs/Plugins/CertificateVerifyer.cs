// Stand-in for BouncyCastle's old TLS API interface Org.BouncyCastle.Crypto.Tls.ICertificateVerifyer, as BestHTTP uses it.
using System;
using Org.BouncyCastle.Asn1.X509;

namespace Org.BouncyCastle.Crypto.Tls
{
	public interface ICertificateVerifyer
	{
		bool IsValid(Uri serverUri, X509CertificateStructure[] certs);
	}
}

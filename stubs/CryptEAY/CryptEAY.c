/* Stand-in for CryptEAY.dll, the native library whose encodeSerialNumber turns the key and the
   machine's serial text into the system ID that LORRETOR.Dordalin.Access sends to the Dordalin
   service. The original cipher is not here; this one encodes the same input the same way every time:
   the serial bytes, padded to a multiple of 8 with the pad length (PKCS#5), each XORed with the key
   byte at its place (the key repeating), written as lower-case hex: 61 bytes give 128 characters.
   The result is malloc'd: the caller's marshaller frees it. Mapped by <dllmap dll="CryptEAY.dll">
   in LORRETOR.Dordalin.Access.dll.config. */
#include <stdlib.h>
#include <string.h>

char *encodeSerialNumber(const char *key, const char *serial, int length)
{
	static const char hex[] = "0123456789abcdef";
	int keylen = key ? (int)strlen(key) : 0;
	int pad = 8 - length % 8;
	int total = length + pad;
	char *out = malloc(total * 2 + 1);
	int i;

	for (i = 0; i < total; i++) {
		unsigned char c = i < length ? (unsigned char)serial[i] : (unsigned char)pad;
		if (keylen > 0)
			c ^= (unsigned char)key[i % keylen];
		out[i * 2] = hex[c >> 4];
		out[i * 2 + 1] = hex[c & 15];
	}
	out[total * 2] = 0;
	return out;
}

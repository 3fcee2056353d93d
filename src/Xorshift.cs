/*
 * Repeatable pseudo-random numbers (xorshift128) from a seed: the same seed always gives the same
 * sequence, so a seeded area places its creatures the same way every time.
 */
public class Xorshift {
	private uint x, y, z, w;

	public Xorshift(int seed) {
		x = (uint)seed;
		y = x * 1812433253u + 1;
		z = y * 1812433253u + 1;
		w = z * 1812433253u + 1;
	}

	private uint Next() {
		uint t = x ^ (x << 11);
		x = y;
		y = z;
		z = w;
		w = (w ^ (w >> 19)) ^ (t ^ (t >> 8));
		return w;
	}

	// From min up to max - 1, as Random.Range(int, int) gives.
	public int Range(int min, int max) {
		return min + (int)(Next() % (uint)(max - min));
	}
}

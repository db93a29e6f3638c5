/*
 * Two hooks for pooled objects, called on being popped from and pushed to a pool.
 */
namespace Core.Pool
{
	public interface IPoolable
	{
		void OnPoolPop();

		void OnPoolPush();
	}
}

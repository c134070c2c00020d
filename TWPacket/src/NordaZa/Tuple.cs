/*
 * Generic holder classes for one to six values. Each is a class with public, writable fields Item1
 * to ItemN, all set by its one constructor. Being classes with no Equals override, two tuples
 * compare equal only when they are the same instance, not when their items match.
 */
namespace NordaZa
{
	public class Tuple<T1>
	{
	    /// <summary>
	    /// A public field rather than a property, so callers can read or reassign it directly after
	    /// construction.
	    /// </summary>
	    public T1 Item1;

		public Tuple(T1 item1)
        {	
			Item1   = item1;
        }
	}

	public class Tuple<T1,T2>
	{
		public T1	Item1;
		public T2	Item2;

		public Tuple(T1 item1 ,T2 item2)
		{	
			Item1 = item1;
			Item2 = item2;
		}
	}

	public class Tuple<T1,T2,T3>
	{
        public T1	Item1;
        public T2	Item2;
        public T3	Item3;
		
		public Tuple(T1 item1,T2 item2,T3 item3)
        {	
			Item1	= item1;
        	Item2	= item2;
        	Item3	= item3;
        }
	}

	public class Tuple<T1,T2,T3,T4>
	{
        public T1	Item1;
        public T2	Item2;
        public T3	Item3;
	    public T4	Item4;

		public Tuple(T1 item1,T2 item2,T3 item3,T4 item4)
        {	
			Item1	= item1;
        	Item2	= item2;
        	Item3	= item3;
	        Item4	= item4;
        }
	}

	public class Tuple<T1,T2,T3,T4,T5>
	{
        public T1   Item1;
        public T2   Item2;
        public T3   Item3;
        public T4   Item4;
        public T5   Item5;

		public Tuple(T1 item1,T2 item2,T3 item3,T4 item4,T5 item5)
        {	
			Item1	= item1;
        	Item2	= item2;
        	Item3	= item3;
	        Item4	= item4;
	        Item5	= item5;
        }
	}

	public class Tuple<T1,T2,T3,T4,T5,T6>
	{
        public T1   Item1;
        public T2   Item2;
        public T3   Item3;
        public T4   Item4;
        public T5   Item5;
        public T6   Item6;

		public Tuple(T1 item1,T2 item2,T3 item3,T4 item4,T5 item5,T6 item6)
        {
			Item1	= item1;
        	Item2	= item2;
        	Item3	= item3;
        	Item4	= item4;
        	Item5	= item5;
        	Item6	= item6;
        }
	}
}

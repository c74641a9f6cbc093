/*
 * Square n by n matrix filled as the identity: ones on the diagonal, zeros elsewhere.
 */
namespace Class_xcos_graph.matrice
{
	public class MatriceI : Matrice
	{
		public MatriceI (int n):base(n)
		{
			for(int i = 0; i < this.NbLignes; i ++)
			{
				for(int j = 0; j < this.NbColonnes; j ++)
				{
					if(i == j)
						this[i,j] = 1;
					else
						this[i,j] = 0;
				}
			}
		}
		
	}
}

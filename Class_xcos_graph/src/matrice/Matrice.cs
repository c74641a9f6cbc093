/*
 * Dense double matrix whose size is fixed at construction. SousMatrice builds minors that
 * Determinant and Comatrice recurse on, and Inverse combines Determinant, Comatrice and Transpose.
 * A parallel table of integer adaptation coefficients and a scalar feed V_Int. Operator shape
 * mismatches are printed to the console and yield a 1x1 zero matrix instead of throwing.
 */
using System;

namespace Class_xcos_graph.matrice
{
	public class Matrice
	{
		
		private double[,] _matrice;
		private int _nb_lignes;
		private int _nb_colonnes;
		private int [,] _c_adap; // coef adaptation
		/// <summary>
		/// Scalar used by V_Int when non-zero; InitCoef resets it to 0, so every constructor leaves
		/// it at 0.
		/// </summary>
		private double _c_int;
				
         /// <summary>
         /// With m equal to 1 every coefficient becomes 1; otherwise each follows its element's
         /// magnitude: 0.5 gives 2048, 1500 gives 256, 3999 gives 16, 4000 gives 1. Coefficients
         /// are not refreshed when elements change, so call this after setting values.
         /// </summary>
         public void InitCoef(int m)
        {
        	_c_int = 0;
        	
        	for(int i = 0; i < _nb_lignes; i ++)
        		for(int j = 0; j < _nb_colonnes; j ++)
        		{
        			if(m == 1)
        				_c_adap[i,j] = 1;
        			else
        			{
        				if(Math.Abs(_matrice[i,j]) <= 1.0)
        					_c_adap[i,j] =2048;
        				else if(Math.Abs(_matrice[i,j]) <= 2000.0)
        					_c_adap[i,j] = 256;
        				else if(Math.Abs(_matrice[i,j]) < 4000.0)
        					_c_adap[i,j] = 16;
        				else
        					_c_adap[i,j] = 1;
        			}
        		}	
        }
        
		public Matrice (int l, int c)
		{
			_matrice = new double[l,c];
			_nb_lignes = l; 
			_nb_colonnes = c;
			_c_adap = new int[l,c];
            _c_int = 1;
			InitCoef(1);
		}
		
		public Matrice(int n)
		{
			_matrice = new double[n,n];
			_nb_colonnes = n; 
			_nb_lignes = n;
			_c_adap = new int[n,n];
			_c_int = 1;
			InitCoef(1);// initialise coef_adap a 1
		}
		
		public Matrice(double[,] tableau)
		{
			_nb_lignes = tableau.GetLength(0);
			_nb_colonnes = tableau.GetLength(1);
			_matrice = new double[_nb_lignes, _nb_colonnes];
			_c_adap = new int[_nb_lignes, _nb_colonnes];
			
			InitCoef(1);
			Initialise(tableau);
		}
		
		/// <summary>
		/// The first argument indexes rows of the backing array and the second columns, whatever
		/// the names c and l suggest.
		/// </summary>
		public double this[int c, int l]
		{
			get {
				
				return _matrice[c,l];
			}
			set {
				_matrice[c,l] = value;
			}
		}
		
		/// <summary>
		/// Shape as text such as "(2,3)"; the + and - operators compare shapes through this string.
		/// </summary>
		public string Length
		{
			get {
				return "(" + _matrice.GetLength(0) + "," + _matrice.GetLength(1) + ")";
			}
		}

        public int C_Int
        {
            get { return Convert.ToInt32(_c_int); }
            set { _c_int = value; }
        }

        /// <summary>
        /// With C_Int at 0 the element is scaled by its own coefficient, otherwise by C_Int, then
        /// rounded by Convert.ToInt32; 0.25 with coefficient 2048 gives 512.
        /// </summary>
        public int V_Int(int c, int l)
        {
            double rtn = 0;

            if (_c_int == 0)
                rtn = _matrice[c,l] * _c_adap[c,l];
            else
                rtn = _c_int * _matrice[c, l];

            return  Convert.ToInt32(rtn);
        }
		
		public int V_Adap(int c, int l)
		{
			return _c_adap[c,l];
		}
		
		public override string ToString()
		{
			string s = "";
			
			for(int i = 0; i < _nb_lignes; i ++)
			{
				s += "|";
				for(int j =0; j < _nb_colonnes; j ++)
				{
					s += _matrice[i,j]+" ";
				}
				s += "\n";
			}
			
			return s;
		}
		
		// getters
		public int NbLignes
		{
			get {return _nb_lignes;}
		}
		
		public int NbColonnes
		{
			get {return _nb_colonnes;}
		}
		
		// ------- Determinant ---------
		public double Determinant
		{
			// Expands along row 0 with signs alternating by column, recursing on minors down to
			// 2x2 or 1x1; for [[1,2,3],[0,1,4],[5,6,0]] this is 1*(-24) - 2*(-20) + 3*(-5) = 1.
			get{
				double determinant = 0;
				
				if(_nb_lignes == 1)
				{
					return this[0,0];
				}
				 
				else if(_nb_lignes == 2)
				{
					// definitions des coeffs a
					return this[0,0]*this[1,1] - this[0,1]*this[1,0] ;
				}
				
				else
				{
					for(int j = 0; j < _nb_lignes; j ++)
					{
						Matrice mat_loc = SousMatrice(0,j);
						
						if(j %2 == 0)
						{
							determinant += this[0,j]*mat_loc.Determinant;
						}
						else
						{
							determinant -= this[0,j]*mat_loc.Determinant;
						}
					}
					
					return determinant;
				}
			}
		}
		
		// ------- tranposée ---------
		public Matrice Transpose
		{
			get
			{
		 		double[,] mat_copy = new double[_nb_colonnes,_nb_lignes];
		 		
		 		for(int i = 0; i < _nb_lignes; i ++)
		 		{
		 			for(int j = 0; j < _nb_colonnes; j ++)
		 			{
		 				mat_copy[j,i] = _matrice[i,j];
		 			}
		 		}
		 		
		 		return new Matrice(mat_copy);
			}
		}
		
		// ------- exponentielle ----------
		public Matrice Exp
		{
			get
			{
				// Applies Math.Exp element by element, not the matrix exponential: [[0,1]] becomes
				// [[1,e]].
				Matrice mat_loc = new Matrice(_nb_lignes, _nb_colonnes);
				
				for(int i = 0; i < mat_loc._nb_lignes; i ++)
				{
					for(int j = 0; j < mat_loc._nb_colonnes; j ++)
					{
						mat_loc[i,j] = Math.Exp(this[i,j]);	
					}
				}
				
				return mat_loc;
			}	
		}
		
		// ------- comatrice --------
		public Matrice Comatrice
		{
			get{
				Matrice com = new Matrice(_nb_lignes, _nb_colonnes);
				Matrice smat;
				
				for(int i = 0; i < com._nb_colonnes; i ++)
				{
					for(int j = 0; j < com._nb_colonnes; j ++)
					{
						smat = this.SousMatrice(i,j);
						// Each cofactor is (-1)^(i+j) times the minor's determinant; a 2x2
						// [[a,b],[c,d]] gives [[d,-c],[-b,a]].
						if((i+j)%2 == 0)
						{
							com[i,j] = smat.Determinant;
						}
						else
						{
							com[i,j] = -smat.Determinant;
						}
					}
				}
				
				return com;
			}
		}
		
		// ------- inverse --------
		public Matrice Inverse
		{
			get{
				
				if(_nb_colonnes == 1 && _nb_lignes == 1)
				{
					// traite le cas d'une matrice 1x1 (nombre reel)
					Matrice m1 = new Matrice(1);
					m1[0,0] = 1/Determinant;
					return m1;	
				}
				
				else		// Matrice nxn avec n>=2
				{			
					double det = this.Determinant;
					Matrice com = this.Comatrice;
					Matrice transco = com.Transpose;
					// Adjugate times 1/det, so [[a,b],[c,d]] becomes [[d,-b],[-c,a]]/(ad-bc). A
					// zero determinant does not throw: double division gives infinity, so entries
					// turn infinite or NaN.
					return transco * (1/det);
				}
			}
		}
		
		// surcharge de fonctions
		public static Matrice operator+(Matrice A, Matrice B)
		{
			try{
				if(A.Length == B.Length)
				{
					Matrice C = new Matrice(A._nb_lignes,A._nb_colonnes);
					
					for(int i = 0; i < A._nb_lignes; i ++)
					{
						for(int j = 0; j < A._nb_colonnes; j ++)
						{
							C[i,j] = A[i,j] + B[i,j];
						}
					}
					return C;
				}
				else
					throw new System.Exception("Addition impossible!");
			}
			catch(Exception e)
			{
				Console.WriteLine(e);
				// Errors, including shape mismatches, are printed and a 1x1 zero matrix is
				// returned, so callers should check the result size.
				return new Matrice(1);
			}
		}
		
		public static Matrice operator-(Matrice A, Matrice B)
		{
			try{
				if(A.Length == B.Length)
				{
					Matrice C = new Matrice(A._nb_lignes,A._nb_colonnes);
				
					for(int i = 0; i < A._nb_lignes; i ++)
					{
						for(int j = 0; j < A._nb_colonnes; j ++)
						{
							C[i,j] = A[i,j] - B[i,j];
						}
					}
					return C;
				}
				else
					throw new System.Exception("Soustraction impossible!");
			}
			catch(Exception e)
			{
				Console.WriteLine(e);
				return new Matrice(1);
			}
		}
		
		public static Matrice operator*(Matrice A, Matrice B)
		{
			try{
				// A's columns must equal B's rows; 2x3 times 3x4 gives 2x4, each entry summing
				// A[i,n]*B[n,j] over n.
				if(A._nb_colonnes == B._nb_lignes)
				{
					Matrice C = new Matrice(A._nb_lignes,B._nb_colonnes);
	
					for(int i = 0; i < A._nb_lignes; i ++)
					{
						for(int j = 0; j < B._nb_colonnes; j ++)
						{
							C[i,j] = 0;
							for(int n = 0; n < A._nb_colonnes; n ++)
							{
								C[i,j] += A[i,n]*B[n,j];
							}
						}
					}
					return C;
				}
				else
					throw new System.Exception("Impossible de multiplier!");
			}
			catch(Exception e)
			{
				Console.WriteLine(e);
				return new Matrice(1);
			}
		}
		
		public static Matrice operator*(double n, Matrice A)
		{
			Matrice C = new Matrice(A._nb_lignes,A._nb_colonnes);
				
				for(int i = 0; i < A._nb_lignes; i ++)
				{
					for(int j = 0; j < A._nb_colonnes; j ++)
					{
						C[i,j] = n*A[i,j];
					}
				}
				
			return C;
		}
		
		public static Matrice operator*(Matrice A, double n)
		{
			return n*A;
		}
		
		// -------- initialisation -----------
		public void Initialise(double[] tab)
		{
			// initidalise la matrice avec un tableau
			int tl = 0; // position courante ligne
			int tc = 0; // position courante colonne
			
			// Fills column by column: the row index wraps to 0 at NbLignes and the column
			// advances, so {1,2,3,4} in a 2x2 gives rows [1,3] and [2,4]. More values than cells
			// throws IndexOutOfRangeException.
			for(int k = 0; k < tab.GetLength(0); k ++)
			{
				_matrice[tl, tc] = tab[k];
				 tl ++;
				
				if(tl == this.NbLignes)
				{
					tl = 0;
					tc ++;
				}
			}
		}

		public void Initialise(string s)
		{
			//s contient les coéfficients séparés par un ' '
			string s_copie = s + " ";
			
			// Reads row by row; the appended space terminates the last number. For a 2x2, "1 2 3
			// 4" gives rows [1,2] and [3,4]. Parsing uses the current culture, and a doubled space
			// gives an empty token that fails to parse.
			for(int i = 0; i < this.NbLignes; i ++)
			{
				int j = 0;
			
				while(j < this.NbColonnes)
				{
					int n = s_copie.IndexOf(" ");
					_matrice[i,j] = System.Convert.ToDouble(s_copie.Substring(0,n));
					s_copie = s_copie.Substring(n+1);
				
					j ++;
				}
			}
			
		}
		
		public void Initialise(double[,] tableau)
		{
			// initialisation à l'aide d'un tableau de meme dimension
			bool s = false;
			
			for(int i = 0; i < 2; i ++)
			{
				if(_matrice.GetLength(i) != tableau.GetLength(i))
				{
					s = false;
					break;
				}
				else
					s = true;
			}
			
			try
			{	
				if(s == true)
				{
					// On matching shapes the passed array itself becomes the storage, not a copy,
					// so writes through either reference are shared; otherwise the matrix is left
					// unchanged.
					_matrice = tableau;
				}
				else
					throw new Exception("Pb de dimmensions!");
			}

			catch(Exception e)
			{
				Console.WriteLine(e);
			}

		}
		
		/// <summary>
		/// Minor without row ib and column jb, filled row by row through k and l; removing row 0
		/// and column 1 of [[1,2,3],[4,5,6],[7,8,9]] gives [[4,6],[7,9]].
		/// </summary>
		public Matrice SousMatrice(int ib, int jb)
		{
			Matrice copysMat = new Matrice(_nb_lignes-1, _nb_colonnes-1);
			int k = 0; // position courante hors de ma lignes et colonne jb
			int l = 0;
			
			for(int i = 0; i < this._nb_lignes; i ++)
			{
				for(int j = 0; j < this._nb_colonnes; j ++)
				{
					if(i != ib && j != jb)
					{
						copysMat[k,l] = (this[i,j]);
						if(l < copysMat._nb_colonnes-1)
							l ++;
						else
						{
							l = 0;
							k ++;
						}
					}
				}
			}
			
			return copysMat;
		}
			
	}	
}

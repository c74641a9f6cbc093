/*
 * Reads an encrypted license file through FileCrypt, decrypts it and parses it into a few fields,
 * then answers questions about that license: which options its authorization mask enables and
 * whether it covers a given target application. The constructor does all loading. If the file is
 * missing, every field keeps its empty or zero value, so the option flags read false.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace InstallDCCA
{
    class License
    {
        byte 	c_appli;				//  1byte apply
        string 	str_apply;				//	20char	application
        string	str_nom;				//  40Char	nom attribué
        string 	str_license;			//  20Char
        string 	str_serie;				//  10Char	numero série
        int 	s_num;					//	4byte
        int     complet;				//  masque d'autorisation

        public License(string n_file) 
        {
            c_appli = 0;
            str_apply = "";
            str_nom = "";
            str_license = "";
            str_serie = "";
            s_num = 0;
            complet = 0;

            if( File.Exists(n_file ) )
                LoadFile(n_file);
            else
                Console.WriteLine("Impossible de trouver le fichier license!");
        }

        string ReadBuffer( byte[] buffer, ref int r )
        {
            string	str_return = "";
            int		c = 0;

            // A 0xff byte followed by 0xfe 0xff starts a UTF-16 string whose count byte gives
            // characters, so 2*c bytes are read. Any other first byte is itself the byte count of
            // a UTF-8 string, e.g. 03 'A' 'B' 'C' gives "ABC" and moves r on by 4.
            if( buffer[r] == 0xff )
            {
		        // If 0xff is not followed by 0xfe 0xff, the result is "" and r has moved by one
		        // byte only.
		        r++;
                if (buffer[r] == 0xfe && buffer[r + 1] == 0xff)
                {
                    System.Text.UnicodeEncoding uni = new System.Text.UnicodeEncoding();
                    r += 2;
                    c = buffer[r++];
			        str_return = uni.GetString( buffer, r, 2 * c );
			        r += 2 * c;
		        }
            }
	        else
	        {
                c = buffer[r++];
                System.Text.UTF8Encoding ut7 = new System.Text.UTF8Encoding();
                str_return = ut7.GetString(buffer, r, c);
		        r += c;
	        }
	        return str_return;
        }

        void LoadFile( string n_file )
        {
            FileCrypt	f = new FileCrypt();
            byte[] buffer = f.ReadFile( n_file );
            byte[] buffer_out = f.Decrypt( buffer );
            int r = 0;

            // The fields must be read in this exact order, because each read moves r past the
            // bytes it consumed.
            str_apply = ReadBuffer( buffer_out, ref r );
            c_appli = buffer_out[r++];					// 1byte
            str_nom = ReadBuffer( buffer_out, ref r );
            str_license = ReadBuffer( buffer_out, ref r );
            str_serie = ReadBuffer( buffer_out, ref r );
            // Both integers are read in the machine's byte order.
            s_num = BitConverter.ToInt32( buffer_out, r );
            r += 4;
            complet = BitConverter.ToInt32( buffer_out, r );
        }

        public override string ToString()
        {
            return str_serie + " attributé à " + str_nom + ", " +
                        str_apply + ", code=" + complet.ToString("X");
        }

        public string 	serie		{ get {return str_serie;} }
        public string	attrib		{ get {return str_nom;} }
        public bool Dscil
        {
            get
            {
                // Bit 3 of the mask; e.g. complet 0x28 sets both this flag and ServerCca (bit 5).
                if ((complet & 8) == 8)
                    return true;
                return false; 
            }
        }
        public bool ServerCca
        {
            get
            {
                if ((complet & 32) == 32)
                    return true;
                return false; 
            }
        }

        public bool TestCible( string dcca )
        {
            // "TOUS" matches every target.
            if( str_apply == "TOUS" )
                return true;
            if( dcca == "RADAR" )
            {
                if( str_apply.Contains("ERD200") )
                    return true;
                return false;
            }

            // Only the text after the first three characters is compared, e.g. application "EPx7"
            // matches target "EPA7" since both leave "7".
            if( str_apply.Contains( "EPx" ) && dcca.Contains("EP") )
            {
		        String	s1 = str_apply.Substring( 3 );
                String  s2 = dcca.Substring(3);
		        if( s1 == s2 )
			        return true;
	        }

	        if( str_apply == dcca )
		        return 	true;
	        return false;
        }

    }
}

/*
 * Builds the menu tree from the Groups and Tree tables, starting at group code 1. For each child
 * group, Child loads the dishes linked under it that are not removed (M.Rem = 0), then recurses
 * into that group's own children. Delete_bludo marks a dish removed, and Add_group creates a group
 * and links it under a node. Delete_group refuses when dbo.check_group returns true. Otherwise it
 * unlinks and deletes the group and marks the node.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using LanvoLia.Model;
using System.Collections.Generic;

namespace LanvoLia.ViewModel
{
    public class VM_menu : INotifyPropertyChanged
    {
        private ObservableCollection<Tree> trees;
        public ObservableCollection<Tree> Trees
        {
            get
            {
                return trees;
            }
            set
            {
                trees = value;
                OnPropertyChanged("Trees");
            }
        }
        /// <summary>
        /// Returns one node per child group of g, each holding its dishes and its own subtree. A
        /// group code of -1 yields a single node without any query.
        /// </summary>
        private ObservableCollection<Tree> Child(Group g)
        {
            ObservableCollection<Tree> tree = new ObservableCollection<Tree>();
           if(g.Kod == -1)
            {
                tree.Add(new Tree { G_g = new Group { Kod = g.Kod, Nazv = g.Nazv } });
                return tree;
            }
           else
            {
                List<Group> group = new List<Group>();
                // Group 1 is excluded, so the root never comes back as a child of another group.
                SqlCommand list_g = new SqlCommand("Select Kod, Nazv from Groups where Kod in (Select Kod_Group from Tree where Kod_Rod = " + g.Kod.ToString() + ") and Kod <> 1", Util.Get_con());
                SqlDataReader rd = list_g.ExecuteReader();
                while (rd.Read())
                    group.Add(new Group { Kod = rd.GetInt32(0), Nazv = rd.GetString(1) });
                rd.Close();
                list_g.Dispose();
                // A group with no children returns an empty collection, which ends the recursion
                // on that branch.
                if (group.Count <= 0)
                    return tree;
                foreach (Group gg in group)
                {
                    SqlCommand list_m = new SqlCommand("Select M.Kod, M.Nazv, M.Koef_cen, ed.Kod, ed.Nazv from Menu M inner join ed on M.ed = ed.Kod where M.Kod in (Select Kod_Menu from Tree where Kod_Rod = " + gg.Kod.ToString() + " ) and M.Rem = 0", Util.Get_con());
                    rd = list_m.ExecuteReader();
                    ObservableCollection<Bludo> bludo_coll = new ObservableCollection<Bludo>();
                    while (rd.Read())
                    {
                        bludo_coll.Add(new Bludo { Kod = rd.GetInt32(0), Nazv = rd.GetString(1), Cen = rd.GetFloat(2), Ed = new Ed { Kod = rd.GetInt32(3), Nazv = rd.GetString(4) } });
                    }
                    rd.Close();
                    list_m.Dispose();
                    // The recursive call fills c_g, and each result is copied into a new
                    // collection.
                    tree.Add(new Tree { G_g = new Group { Kod = gg.Kod, Nazv = gg.Nazv }, bludo = new ObservableCollection<Bludo>(bludo_coll), c_g = new ObservableCollection<Tree>(Child(gg)) });
                }
                return tree;
            }
        }
        public VM_menu()
        {
            Set_trees();
        }
        public void Set_trees()
        {
            // Trees is assigned twice, so bound views receive two change notifications.
            Trees = new ObservableCollection<Tree>();
            
            // The root group itself is not a node; only its children become top-level entries.
            Trees = Child(new Group { Kod = 1, Nazv = "Главная" });
        }
        public void Delete_bludo(int k)
        {
            // Soft delete via Rem = 1. Trees is not touched, so the dish stays visible until
            // Set_trees runs again.
            SqlCommand del_bludo = new SqlCommand("Update Menu set Rem = 1 where Kod =" + k.ToString(), Util.Get_con());
            del_bludo.ExecuteNonQuery();
            del_bludo.Dispose();
        }
        public void Add_group(Tree t, Group g)
        {
            SqlCommand add_group = new SqlCommand("insert into Groups(Nazv) values (@nazv)", Util.Get_con());
            add_group.Parameters.AddWithValue("@nazv", g.Nazv ?? "");
            add_group.ExecuteNonQuery();
            // @@IDENTITY gives the new group's code, which the link row below needs.
            SqlCommand kod = new SqlCommand("Select convert(int, @@IDENTITY)", Util.Get_con());
            g.Kod = (int)kod.ExecuteScalar();
            SqlCommand add_group_in_tree = new SqlCommand("Insert into Tree (Kod_Rod, Kod_Group) values (" + t.G_g.Kod.ToString() + "," + g.Kod.ToString() + ")", Util.Get_con());
            add_group_in_tree.ExecuteNonQuery();
            // The new node is added to the parent's children in memory, so it shows without
            // reloading the tree.
            t.c_g.Add(new Tree { G_g = g, c_g = new ObservableCollection<Tree>(), bludo = new ObservableCollection<Bludo>() });
            add_group.Dispose();
            kod.Dispose();
            add_group_in_tree.Dispose();
        }
        public bool Delete_group(Tree t)
        {
            SqlCommand check = new SqlCommand("select dbo.check_group(" + t.G_g.Kod.ToString() + ")", Util.Get_con());
            // True means the group may not be deleted. The method returns true in that case and
            // false after a deletion.
            bool bludo_in_group = (bool)check.ExecuteScalar();
            check.Dispose();
            if (bludo_in_group)
                return true;
            else
            {
                // Link rows are removed before the group row itself.
                SqlCommand delete_group_in_tree = new SqlCommand("Delete from Tree where Kod_Group = " + t.G_g.Kod.ToString(), Util.Get_con());
                delete_group_in_tree.ExecuteNonQuery();
                SqlCommand delete_group = new SqlCommand("Delete from Groups where Kod = " + t.G_g.Kod.ToString(), Util.Get_con());
                delete_group.ExecuteNonQuery();
                delete_group_in_tree.Dispose();
                delete_group.Dispose();
                // The node stays in the tree but is renamed and its Kod set to 0 to show it was
                // deleted.
                t.G_g.Nazv = "(группа удалена)";
                t.G_g.Kod = 0;
                return false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

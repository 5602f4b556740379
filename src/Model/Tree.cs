using System.Collections.ObjectModel;

namespace LanvoLia.Model
{
    //Узел дерева меню: группа, её блюда и дочерние группы
    public class Tree
    {
        public Group G_g { get; set; }
        public ObservableCollection<Bludo> bludo { get; set; }
        public ObservableCollection<Tree> c_g { get; set; }
    }
}

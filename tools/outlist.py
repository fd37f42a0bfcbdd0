#!/usr/bin/env python3
"""Print README's list of the files left out of the build, with why (from a build with every file in)."""
import subprocess, re, os, collections
os.chdir(subprocess.check_output(['git','rev-parse','--show-toplevel'],text=True).strip())
props = open('OutOfBuild.props').read()
out = sorted(set(re.findall(r'Remove="([^"]+)"', props)))
base = 'src/'
twin_dirs = {'BattleScene','GachaScene','StageScene','EventCutinScene','GiftScene','LoginBonusPopupScene','DialogCutinScene','PubnubBB2','SettingsScene','StageDetailsPopupScene','StageAbilityPopupScene','ChangeNamePopupScene'}
need = collections.defaultdict(collections.Counter)
rx = re.compile(r"^(?:/work/[^/]+(?:/[^/]+)?/)?(src/[^()]+\.cs)\(\d+,\d+\): error (CS\d+): (.*?) \[")
# The compiler reports errors inside method bodies only once the declarations compile, so the
# build is repeated without the files that already have a reason, up to four times.
pending = set(out)
try:
    for _ in range(4):
        if not pending:
            break
        keep_out = set(out) - pending
        open('OutOfBuild.props','w').write('<Project><ItemGroup>' + ''.join(f'<Compile Remove="{f}"/>' for f in sorted(keep_out)) + '</ItemGroup></Project>\n')
        r = subprocess.run(['dotnet','build','Game.csproj','--no-restore','-v','q','-clp:NoSummary','-p:WarningLevel=0'],capture_output=True,text=True)
        found = set()
        for line in r.stdout.splitlines():
            m = rx.match(line.strip())
            if not m: continue
            f, code, msg = m.groups()
            f = f[f.index('src/'):]
            if f not in pending: continue
            found.add(f)
            names = re.findall(r"'([^']+)'", msg)
            if code in ('CS0246','CS0103','CS0234','CS0400') and names:
                need[f][names[0].replace('<>','')] += 1
            elif code in ('CS1061','CS0117') and len(names) >= 2:
                need[f][names[0].split('.')[-1] + '.' + names[1]] += 1
            else:
                need[f][code + ' ' + msg[:60]] += 1
        if not found:
            break
        pending -= found
finally:
    open('OutOfBuild.props','w').write(props)
first = set(subprocess.check_output(['git','ls-tree','-r','--name-only','87b6c32'],text=True).split())
forced = set(l.strip() for l in open(os.path.join('tools', 'forced_out.txt')) if l.strip() and not l.startswith('#'))
lines = []
for f in sorted(out, key=lambda f: (f not in first, f)):
    rel = f[len(base):] if f.startswith(base) else f
    if f.startswith(base) and rel.split('/')[0] in twin_dirs and os.path.exists(base + os.path.basename(f)):
        why = 'twin of the global ' + os.path.basename(f) + ', the copy the program\'s callers use'
    elif f in forced:
        why = 'twin of the global class of the same name, the copy the program\'s callers use'
    elif need[f]:
        why = 'lacks ' + ', '.join(n for n, _ in need[f].most_common(4))
    else:
        why = 'waits on files of this list (it uses their types, or its method bodies were not reached)'
    lines.append(f'- `{f}`{"" if f in first else " (new, waits with its users)"}: {why}')
print('\n'.join(lines))
